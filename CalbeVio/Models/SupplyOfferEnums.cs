/*
 * Declares supply, bill and activation enums, all with no members.
 */
namespace CalbeVio.Models
{
    public enum TypeSupply { }

    public enum StatusSupply { }

    public enum StatusBill { }
}

namespace CalbeVio.Utils
{
    public enum ActivationStatus { }

    public enum CanBeActivatedFor { }
}
