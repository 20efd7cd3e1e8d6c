/*
 * A promotion summary with title, discount and expiration text, plus an active flag.
 */
namespace CalbeVio.Models
{
    public class Promo
    {
        public string Title { get; set; }
        public string Discount { get; set; }
        public string Expiration { get; set; }
        public bool IsActive { get; set; }
    }
}
