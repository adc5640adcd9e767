/*
 * Lists the six reference lines a wall's location can follow.
 */
namespace WallOperator
{
	public enum WallRefLineType
	{
		WRT_WallCenterline,
		WRT_CoreCenterline,
		WRT_FinishFaceExterior,
		WRT_FinishFaceInterior,
		WRT_CoreExterior,
		WRT_CoreInterior,
	}
}
