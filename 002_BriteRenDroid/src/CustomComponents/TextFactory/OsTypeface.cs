/*
 * Lists the bundled font faces, each tagged with two attributes: Caption holds the font file path
 * under fonts/, and AttributeValue a short key naming the face, such as regular-roboto.
 */
using BriteRen.Common.CustomAttributes;
using BriteRen.Common.Helpers;

namespace BriteRen.Droid.CustomComponents.TextFactory
{
    /// <summary>
    /// Members carry no explicit values, so their numbers follow declaration order and reordering
    /// changes them.
    /// </summary>
    enum OsTypeface
    {
        [Caption("fonts/Vollkorn-Regular.ttf")]
        [AttributeValue("regular-vollkorn")]
        RegularVollkorn,

        [Caption("fonts/Vollkorn-SemiBold.ttf")]
        [AttributeValue("semibold-vollkorn")]
        SemiBoldVollkorn,

        [Caption("fonts/Vollkorn-Bold.ttf")]
        [AttributeValue("bold-vollkorn")]
        BoldVollkorn,

        /// <summary>
        /// The key spells the family as firesans while the file is FiraSans, so text matching the
        /// key must use it as written.
        /// </summary>
        [Caption("fonts/FiraSans-SemiBold.ttf")]
        [AttributeValue("semibold-firesans")]
        SemiBoldFireSans,

        [Caption("fonts/Roboto-Black.ttf")]
        [AttributeValue("black-roboto")]
        BlackRoboto,

        [Caption("fonts/Roboto-Medium.ttf")]
        [AttributeValue("medium-roboto")]
        MediumRoboto,

        [Caption("fonts/Roboto-Italic.ttf")]
        [AttributeValue("italic-roboto")]
        ItalicRoboto,

        [Caption("fonts/Roboto-Regular.ttf")]
        [AttributeValue("regular-roboto")]
        RegularRoboto
	}
}
