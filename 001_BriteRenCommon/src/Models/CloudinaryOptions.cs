/*
 * Plain settable options with no logic of their own; each property keeps its default of zero,
 * false or null until a caller sets it.
 */
namespace BriteRen.Common.Models
{
    /// <summary>
    /// Transformations CloudinaryHelper adds to an image URL: size, rounding and a gradient.
    /// </summary>
    public class CloudinaryOptions
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public bool Rounded { get; set; }
        public int CornerRadius { get; set; }
        public bool TopLeftCornerRound { get; set; }
        public bool TopRightCornerRound { get; set; }
        public bool BottomLeftCornerRound { get; set; }
        public bool BottomRightCornerRound { get; set; }
        public bool WithGradient { get; set; }
        /// <summary>
        /// The gradient coordinates are nullable, so an unset value stays null rather than reading
        /// as zero.
        /// </summary>
        public float? GradientValueX { get; set; }
        public float? GradientValueY { get; set; }
        public string RGB { get; set; }
    }
}
