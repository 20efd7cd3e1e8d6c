/*
 * A localized text label found by its key, with its language code and description, and
 * serializable through the base model.
 */
namespace CalbeVio.Model
{
    public class Label : BaseBindingModel
    {
        public string Language { get; set; }

        public string LanguageDescr { get; set; }

        public string ID { get; set; }

        public string LabelKey { get; set; }

        public string LabelValue { get; set; }
    }
}
