/*
 * Shows the shooting guidelines and animates the guideline image in or out. OnCreateView records
 * the image's layout height from the XML as the full height. It then binds HasGuidelineImage to
 * the view model. Each time the bound value is set, the setter grows the image from 0 to that
 * height over 250 ms, or collapses it to 0 at once. The fragment is its own animator update
 * listener.
 */
using Android.Animation;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using BriteRen.Common.EventArguments;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.More;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.Resources;
using FFImageLoading.Cross;

namespace BriteRen.Droid.Views.More
{
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true)]
    [Register("BriteRen.Droid.Views.More.ShootingGuidelinesFragment")]
    public class ShootingGuidelinesFragment : BaseFragment<ShootingGuidelinesViewModel>, ValueAnimator.IAnimatorUpdateListener
    {
        private MvxCachedImageView _guidelineImage;
        /// <summary>
        /// Taken from the inflated layout before any animation changes it. This is the target
        /// height for every show.
        /// </summary>
        private int _guidelineImageHeight;
        private bool _hasGuidelineImage;

        protected override int LayoutId => Resource.Layout.fragment_shooting_guidelines;

        /// <summary>
        /// Bound from the view model. Every set triggers an animation or a collapse, even when the
        /// value has not changed.
        /// </summary>
        public bool HasGuidelineImage
        {
            get => _hasGuidelineImage;
            set
            {
                _hasGuidelineImage = value;
                HandleViewAnimator(_hasGuidelineImage, _guidelineImageHeight, _guidelineImage);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _guidelineImage = view.FindViewById<MvxCachedImageView>(Resource.Id.guideline_image);
            // This must be read before the binding is applied, because a false value sets the
            // height to 0 and the original would be lost.
            _guidelineImageHeight = _guidelineImage.LayoutParameters.Height;

            var bindingSet = this.CreateBindingSet<ShootingGuidelinesFragment, ShootingGuidelinesViewModel>();
            bindingSet.Bind(this).For(s => s.HasGuidelineImage).To(vm => vm.HasGuidelineImage);
            bindingSet.Apply();
            return view;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            // AnimatedValue is boxed as an object and holds the int produced by
            // ValueAnimator.OfInt.
            var height = (int)animation.AnimatedValue;
            _guidelineImage.LayoutParameters.Height = height;
            // The new height takes effect only after RequestLayout triggers a layout pass.
            _guidelineImage.RequestLayout();
        }

        private void HandleViewAnimator(bool showView, int maxHeight, View view)
        {
            if (showView)
            {
                StartValueAnimator(maxHeight);
            }
            else
            {
                SetLayoutToZero(view);
            }
        }

        private void StartValueAnimator(int maxHeight)
        {
            // Each show starts from 0, so the image always grows in fully, even if it was already
            // at full height.
            ValueAnimator animator = ValueAnimator.OfInt(0, maxHeight);
            animator.SetDuration(250);
            animator.AddUpdateListener(this);
            animator.Start();
        }

        private void SetLayoutToZero(View view)
        {
            // Hiding skips the animator and drops the image to zero height in a single layout
            // pass.
            view.LayoutParameters.Height = 0;
            view.RequestLayout();
        }
    }
}
