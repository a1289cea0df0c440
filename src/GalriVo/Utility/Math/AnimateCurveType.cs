/*
 * Four named curve kinds, numbered 0 to 3 in declared order.
 */
namespace GalriVo.Utility.Math
{
    public enum AnimateCurveType
    {
        ANIMATION_CURVE_LINEAR,
        ANIMATION_CURVE_EASEINOUT,
        ANIMATION_CURVE_EASEIN,
        ANIMATION_CURVE_EASEOUT,
    }
}
