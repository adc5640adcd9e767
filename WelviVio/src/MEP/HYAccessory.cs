/*
 * Accessory fitting named "附件" that starts with a zero coefficient and leaves coefficient
 * calculation to HYFitting.
 */
namespace WelviVio.MEP
{
    /// <summary>
    /// 配件
    /// </summary>
    public class HYAccessory : HYFitting
    {
        public HYAccessory()
        {
            this.Name = "附件";
            this.Coefficient = 0;
        }
        public override void CalCoefficient()
        {
            base.CalCoefficient();
        }
    }
}
