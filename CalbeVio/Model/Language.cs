/*
 * A selectable language with an identifier, description, image path and a flag marking the current
 * one.
 */
using System;

namespace CalbeVio.Model
{
    public class Language : BaseBindingModel
    {
        public Guid ID { get; set; }

        public string Description { get; set; }

        public bool CurrentLanguage { get; set; }
        public string AbsLanguageImage { get; set; }
    }

}
