using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using BriteRen.Common.CustomAttributes;

namespace BriteRen.Droid.CustomComponents.TextFactory
{
    /// <summary>
    /// Layout inflater factory. Widgets are still created by the activity's AppCompat delegate
    /// (this factory takes its place), and a text view whose android:fontFamily is one of the
    /// OsTypeface AttributeValue names gets that font from the assets.
    /// </summary>
    public class TextFactoryEx : Java.Lang.Object, ILayoutInflaterFactory
    {
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// One entry per OsTypeface field: its AttributeValue name maps to its Caption font path.
        /// </summary>
        private static readonly Dictionary<string, string> FontPaths = typeof(OsTypeface)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(field => field.GetCustomAttribute<AttributeValueAttribute>().Value,
                field => field.GetCustomAttribute<CaptionAttribute>().Label);

        private static readonly Dictionary<string, Typeface> Typefaces = new Dictionary<string, Typeface>();

        public View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            // Null lets the inflater create the view itself.
            var view = FindAppCompatDelegate(context)?.CreateView(parent, name, context, attrs);

            if (view is TextView textView)
            {
                var fontName = attrs.GetAttributeValue(AndroidNamespace, "fontFamily");
                if (fontName != null && FontPaths.TryGetValue(fontName, out var fontPath))
                {
                    textView.Typeface = GetTypeface(context, fontPath);
                }
            }

            return view;
        }

        private static AppCompatDelegate FindAppCompatDelegate(Context context)
        {
            while (context is ContextWrapper wrapper)
            {
                if (context is AppCompatActivity activity)
                {
                    return activity.Delegate;
                }
                context = wrapper.BaseContext;
            }

            return null;
        }

        private static Typeface GetTypeface(Context context, string fontPath)
        {
            if (!Typefaces.TryGetValue(fontPath, out var typeface))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, fontPath);
                Typefaces[fontPath] = typeface;
            }

            return typeface;
        }
    }
}
