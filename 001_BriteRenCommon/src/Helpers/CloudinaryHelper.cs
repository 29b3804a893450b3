/*
 * Rewrites an image URL by inserting transformation segments after its "upload/" part, driven by a
 * CloudinaryOptions instance. ToCloudinaryUrl starts a path fragment as "/", lets
 * AddHeightAndWidth append a size, crop, radius and format segment and then AddGradientToUrl
 * append a gradient segment, and splices the fragment between the two halves of the URL.
 * ToCloudinaryUrlWithDefaultImage wraps it with a fallback image.
 */
using System;
using System.Globalization;
using BriteRen.Common.Models;

namespace BriteRen.Common.Helpers
{
    public static class CloudinaryHelper
    {
        public static string ToCloudinaryUrlWithDefaultImage(this string originalUrl, string defaultImage,
            CloudinaryOptions options = null)
        {
            var url = ToCloudinaryUrl(originalUrl, options);

            // Blank input comes back from ToCloudinaryUrl unchanged, so a null, empty or
            // whitespace URL ends up as the default image.
            if (!string.IsNullOrWhiteSpace(url))
                return url;

            return defaultImage;
        }

        public static string ToCloudinaryUrl(this string originalUrl, CloudinaryOptions options)
        {
            if (string.IsNullOrWhiteSpace(originalUrl))
                return originalUrl;

            var temporyUrl = originalUrl.Split(new[] { "upload/" }, StringSplitOptions.None);
            var returnUrl = "/";

            if (options != null)
            {
                if (options.Height > 0 || options.Width > 0)
                {
                    returnUrl = AddHeightAndWidth(returnUrl, options);
                }

                if (options.WithGradient)
                {
                    returnUrl = AddGradientToUrl(returnUrl, options);
                }
            }

            // A URL without "upload/" is returned as given and the options are ignored; with null
            // options the URL is rebuilt around a bare "/".
            if (temporyUrl.Length <= 1)
                return originalUrl;

            // Example: ".../image/upload/v1/a.jpg" with only Height 100 gives
            // ".../image/upload/h_100,f_png,c_fill/v1/a.jpg".
            return $@"{temporyUrl[0]}upload{returnUrl}{temporyUrl[1]}";
        }

        private static string AddHeightAndWidth(string imageConfig, CloudinaryOptions options)
        {
            // Rounded crops a square of the larger dimension into a circle: Height 80 and Width
            // 120 give "h_120,w_120,c_fill,r_max,f_png/", and CornerRadius and the corner flags
            // are ignored.
            if (options.Rounded)
            {
                var roundedValue = Math.Max(options.Height, options.Width);
                imageConfig += $@"h_{roundedValue},w_{roundedValue},c_fill,r_max,f_png/";
            }
            else
            {
                if (options.Height > 0)
                {
                    imageConfig += $@"h_{options.Height},";
                }

                if (options.Width > 0)
                {
                    imageConfig += $@"w_{options.Width},";
                }

                if (options.CornerRadius > 0)
                {
                    if (options.TopLeftCornerRound ||
                       options.TopRightCornerRound ||
                       options.BottomLeftCornerRound ||
                       options.BottomRightCornerRound)
                    {
                        // Values go in TopLeft, TopRight, BottomLeft, BottomRight order, with 0
                        // for corners not flagged: CornerRadius 10 with TopLeft and BottomRight
                        // gives "r_10:0:0:10,".
                        imageConfig += $@"r_{(options.TopLeftCornerRound ? options.CornerRadius : 0)}" +
                                       $@":{(options.TopRightCornerRound ? options.CornerRadius : 0)}" +
                                       $@":{(options.BottomLeftCornerRound ? options.CornerRadius : 0)}" +
                                       $@":{(options.BottomRightCornerRound ? options.CornerRadius : 0)},";
                    }
                    else
                        imageConfig += $@"r_{options.CornerRadius},";
                }

                imageConfig += $@"f_png,c_fill/";
            }

            return imageConfig;
        }

        private static string AddGradientToUrl(string imageConfig, CloudinaryOptions options)
        {
            var gradientValueX = string.Empty;
            var gradientValueY = string.Empty;
            var rgb = string.Empty;

            if (options.GradientValueX != null)
                gradientValueX = string.Format(CultureInfo.InvariantCulture, ",x_{0}", options.GradientValueX);

            if (options.GradientValueY != null)
                gradientValueY = string.Format(CultureInfo.InvariantCulture, ",y_{0}", options.GradientValueY);

            if (!string.IsNullOrWhiteSpace(options.RGB))
                rgb = $",b_rgb:{options.RGB}";

            return $@"{imageConfig}e_gradient_fade{gradientValueX}{gradientValueY}{rgb}/";
        }
    }
}
