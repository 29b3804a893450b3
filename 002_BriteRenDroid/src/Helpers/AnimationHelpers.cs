/*
 * Animates views in and out. AnimateViewVisibility grows or shrinks a view's height between zero
 * and 25 dp while fading it, driving the height through an OfflineBannerAnimator that rewrites the
 * layout height on each frame; AnimateViewAlpha only fades and toggles visibility at the matching
 * end of the fade.
 */
using System;
using Android.Animation;
using Android.Views;
using BriteRen.Droid.Extensions;
using Java.Lang;

namespace BriteRen.Droid.Helpers
{
    public static class AnimationHelpers
    {
        public static void AnimateViewVisibility(this View view, bool show, int duration = 300)
        {
            ValueAnimator animator;

            if (show)
            {
                animator = ValueAnimator.OfInt(0, (int)view.Context.ConvertDpToPixels(25));
                // The alpha fade uses the view animator's own duration, not the duration argument,
                // so the fade and the height change can end at different times.
                view.Animate().Alpha(1).Start();
            }
            else
            {
                animator = ValueAnimator.OfInt((int)view.Context.ConvertDpToPixels(25), 0);
                view.Animate().Alpha(0).Start();
            }

            animator.SetDuration(duration);
            animator.AddUpdateListener(new OfflineBannerAnimator(view));
            animator.Start();
        }

        public static void AnimateViewAlpha(this View view, bool show, int duration = 300)
        {
            if (show)
            {
                view.Animate()
                    .SetDuration(duration)
                    .Alpha(1)
                    .WithStartAction(new Runnable(() => 
                    {
                        // Runs as the fade-in starts, so the view is visible while its alpha rises
                        // from its current value.
                        view.Visibility = ViewStates.Visible;
                    }))
                    .Start();
            }
            else
            {
                view.Animate()
                    .SetDuration(duration)
                    .Alpha(0)
                    .WithEndAction(
                        new Runnable(() => 
                        {
                            // Runs only after the fade-out ends, so the view keeps its space until
                            // fully transparent and then drops out of layout.
                            view.Visibility = ViewStates.Gone;
                        })
                    )
                    .Start();
            }
        }
    }

    public class OfflineBannerAnimator : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
    {
        private readonly View _view;

        public OfflineBannerAnimator(View view)
        {
            _view = view;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            var height = (int)animation.AnimatedValue;
            // Needs the view to have layout parameters already; RequestLayout makes the parent lay
            // the view out again with the new height.
            _view.LayoutParameters.Height = height;
            _view.RequestLayout();
        }
    }
}
