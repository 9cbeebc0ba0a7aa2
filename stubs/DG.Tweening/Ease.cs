// Stand-in for DOTween's Ease curves (the ones the game uses, plus Linear and the default OutQuad).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutSine
    }

    internal static class Eases
    {
        /// <summary>Maps the time fraction t (0 to 1) to the value fraction.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                default:
                    return t;
            }
        }
    }
}
