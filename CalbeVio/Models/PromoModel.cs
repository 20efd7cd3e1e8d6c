/*
 * A promotion reduced to a single description text.
 */
namespace CalbeVio.Models
{
    public class PromoModel
    {
        public string Description { get; set; }
    }
}
