/*
 * One self-reading with its date and value, both kept as strings.
 */
namespace CalbeVio.Models
{
    public class SelfReading
    {
        public string date { get; set; }
        public string value { get; set; }
    }
}
