/*
 * Tee fitting with an upstream tube, a host tube and one side branch found by walking Next from
 * Side1. UpdateSize copies the three tubes' sizes, and CalCoefficient computes the
 * straight-through and branch loss coefficients from those tubes. AttachResistanceToTube then
 * hands the branch coefficient to the side tube as part 1, after the base attachment. IsConfluence
 * selects the merging formula; otherwise the splitting formulas are chosen by round or rectangular
 * shape and by angle.
 */
using System;

namespace WelviVio.MEP {
    /// <summary>
    /// 三通
    /// </summary>
    public class HYTee : HYFitting {

        /// <summary>
        /// 合流三通标志
        /// </summary>
        public bool IsConfluence { get; set; }
        protected HYTubeSize m_SideSize;
        /// <summary>
        /// Based on Size; any shape other than Round takes the rectangular values and formulas
        /// below.
        /// </summary>
        public bool IsRound {
            get { return Size.Shape == HYTubeShape.Round; }
        }
        /// <summary>
        /// 支管1偏转角度
        /// </summary>
        public double SideAngle { get; set; }

        public double SideCoefficient { get; set; }


        /// <summary>
        /// Part index 1 is the side branch; other indices go to the base fitting.
        /// </summary>
        public override void SetCoeffient(double coef, int partIndex) {
            if (1 == partIndex) {
                SideCoefficient = coef;
            }
            else
                base.SetCoeffient(coef, partIndex);
        }

        public HYTubeSize SideSize {
            get { return m_SideSize; }
            set { m_SideSize = value; }
        }

        public HYTube GetSide1Tube() {
            var child = this.Side1;
            while (child != null && !(child is HYTube))
                child = child.Next;
            if (child == null)
                return null;
            else
                return child as HYTube;
        }



        /// <summary>
        /// 更新所有连接管道截面尺寸
        /// </summary>
        public override void UpdateSize() {
            var plTube1 = GetPreviousTube();
            var plTube2 = GetHostTube();
            if (plTube1 != null) {
                m_Size = plTube1.Size;
            }
            if (plTube2 != null) {
                m_Size2 = plTube2.Size;
            }
            var plTube = GetSide1Tube();
            if (plTube != null) {
                m_SideSize = plTube.Size;
            }
        }

        public override void AttachResistanceToTube() {
            base.AttachResistanceToTube();
            var plTube = GetSide1Tube();
            if (plTube != null) {
                plTube.AddAttachment(this, Name + "_旁通", SideCoefficient, 1);
            }
        }

        /// <summary>
        /// If either calculation throws, the empty catch keeps the coefficients set so far; the
        /// helpers themselves already return the current values on failure.
        /// </summary>
        public override void CalCoefficient() {
            try {
                var plPrevious = GetPreviousTube();
                var plThis = GetHostTube();
                var plSide = GetSide1Tube();
                this.Coefficient = CalDirectCoefficient(plPrevious, plThis, plSide);
                this.SideCoefficient = CalSideCoefficient(plPrevious, plThis, plSide);
            }
            catch {
            }
        }

        /// <summary>
        /// A missing tube makes the property reads throw, and the catch returns the existing
        /// Coefficient, so the value stays unchanged.
        /// </summary>
        protected virtual double CalDirectCoefficient(HYTube plPrevious, HYTube plThis, HYTube plSide) {
            try {
                if (IsConfluence) {
                    // Merging flow uses one formula for both outlets; the flag true asks it for
                    // the straight-through value.
                    return Hydrokinetics.HeLiuSanTongDragLocalIndex(Direction1: plPrevious.Velocity, Direction1Flow: plPrevious.Flow,
                        Direction2: plThis.Velocity, Direction2Flow: plThis.Flow,
                        Direction3: plSide.Velocity, Direction3Flow: plSide.Flow,
                        Degree31: Angle, Degree32: SideAngle, IsGetDirectDragLocalIndex: true);
                }

                // 如果相交地管道近似平行（包括０和１８０度的情况），作为直通管处理
                if (HYMathUtility.IsEqual(Angle, SideAngle, 0.001)) {
                    // Parallel branches within 0.001 get fixed values: 1 for round, 0.5 for
                    // rectangular.
                    return IsRound ? 1 : 0.5;
                }

                // 分流三通
                if (IsRound) {
                    // For splitting flow, the straight-through value depends only on the flows and
                    // section areas of the upstream and host tubes.
                    return Hydrokinetics.DistributaryCLR_90Circle_S(Direction1Flow: plPrevious.Flow, Direction1Area: plPrevious.Size.Area,
                       Direction2Flow: plThis.Flow, Direction2Area: plThis.Size.Area);
                }
                return Hydrokinetics.DistributaryCLR_90Rectangle_S(Direction1Flow: plPrevious.Flow, Direction1Area: plPrevious.Size.Area,
                       Direction2Flow: plThis.Flow, Direction2Area: plThis.Size.Area);
            }
            catch {
                return Coefficient;
            }
        }

        protected virtual double CalSideCoefficient(HYTube plPrevious, HYTube plThis, HYTube plSide) {
            try {
                // 合流三通
                if (IsConfluence) {
                    // Compared with the direct call, the side and host tubes swap places as
                    // directions 2 and 3, and the flag is false.
                    return Hydrokinetics.HeLiuSanTongDragLocalIndex(Direction1: plPrevious.Velocity, Direction1Flow: plPrevious.Flow,
                        Direction2: plSide.Velocity, Direction2Flow: plSide.Flow,
                        Direction3: plThis.Velocity, Direction3Flow: plThis.Flow,
                        Degree31: Angle, Degree32: SideAngle, IsGetDirectDragLocalIndex: false);
                }
                // 如果相交地管道近似平行（包括０和１８０度的情况），作为直通管处理
                if (HYMathUtility.IsEqual(Angle, SideAngle, 0.01)) {
                    // The tolerance here is 0.01, wider than the 0.001 used for the direct value;
                    // parallel branches get 1 for round and 0.25 for rectangular.
                    return (IsRound ? 1 : 0.25);
                }

                // 分流三通
                if (IsRound) {
                    // Angle is compared with π/2, so it is in radians. A round tee with Angle
                    // above that uses the 45 formula: Angle 2.36 does, Angle 1.57 does not.
                    if (Angle > Math.PI / 2) {
                        return Hydrokinetics.DistributaryCLR_45Circle_B(Direction1Flow: plPrevious.Flow, Direction1Area: plPrevious.Size.Area,
                         Direction2Flow: plSide.Flow, Direction2Area: plSide.Size.Area);
                    }
                    return Hydrokinetics.DistributaryCLR_90Circle_B(Direction1Flow: plPrevious.Flow, Direction1Area: plPrevious.Size.Area,
                        Direction2Flow: plSide.Flow, Direction2Area: plSide.Size.Area);
                }
                // Rectangular branches use the 90 formula whatever the Angle.
                return Hydrokinetics.DistributaryCLR_90Rectangle_B(Direction1Flow: plPrevious.Flow, Direction1Area: plPrevious.Size.Area,
                       Direction2Flow: plSide.Flow, Direction2Area: plSide.Size.Area);
            }
            catch {
                return SideCoefficient;
            }
        }
    }
}
