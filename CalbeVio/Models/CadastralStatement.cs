/*
 * Holds the land registry details stated for a property, linked to an address through AddressID.
 * It records where the property is, how it is used, the holder's qualification, and its cadastral
 * identifiers down to lot and level. Every field except the two Guids is text, and the model
 * serializes to JSON through the base model.
 */
using System;
using CalbeVio.Model;

namespace CalbeVio.Models
{
    public class CadastralStatement : BaseBindingModel
    {
        public Guid ID { get; set; }
        public Guid AddressID { get; set; }

        public string StatementDate { get; set; }
        public string AddressType { get; set; }
        public string AddressMunicipality { get; set; }
        public string Province { get; set; }
        public string PropertyUsage { get; set; }
        public string HolderQualification { get; set; }
        public string CadastralMunicipality { get; set; }
        public string CadastralProvince { get; set; }
        public string CadastralCode { get; set; }
        public string PropertyType { get; set; }
        public string UrbanSection { get; set; }
        public string CadastralLayout { get; set; }
        public string CadastralSubordinate { get; set; }
        public string CadastralLot { get; set; }
        public string CadastralLotExtension { get; set; }
        public string CadastralLotType { get; set; }
        public string LandRegistryLevel { get; set; }
    }
}
