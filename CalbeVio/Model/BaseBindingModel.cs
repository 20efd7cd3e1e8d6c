/*
 * Gives each binding model a JSON form: ToString serializes the object with Newtonsoft.Json as
 * indented JSON, leaving out null properties. The other instance methods wrap or return that same
 * text, and FromJsonString parses JSON back into a given type.
 */
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace CalbeVio.Model
{
    public class BaseBindingModel
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public StringContent ToJsonContent()
        {
            return new StringContent(ToString(), Encoding.UTF8, "application/json");
        }

        public StringContent ToJsonContentUrl()
        {
            return new StringContent(ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
        }

        public string ToJsonString()
        {
            return ToString();
        }

        public static T FromJsonString<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
