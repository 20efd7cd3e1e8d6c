/*
 * Routing effect that the platform resolves by the id CalbeVio.ButtonTouchEffect.
 */
using Xamarin.Forms;

namespace CalbeVio.Effects
{
    public class ButtonTouchEffect : RoutingEffect
    {
        public ButtonTouchEffect() : base("CalbeVio.ButtonTouchEffect")
        {
        }
    }
}
