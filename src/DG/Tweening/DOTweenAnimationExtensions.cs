/*
 * Extension that tests whether a type is the given base type or derives from it.
 */
namespace DG.Tweening
{
    using System;

    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf(this Type t, Type tBase)
        {
            return t.IsSubclassOf(tBase) || t == tBase;
        }
    }
}
