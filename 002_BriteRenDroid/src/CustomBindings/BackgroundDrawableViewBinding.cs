using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;

namespace BriteRen.Droid.CustomBindings
{
    /// <summary>
    /// "BackgroundDrawable" target: the bound value is a drawable or colour resource id (as the
    /// background converters return) and becomes the view's background.
    /// </summary>
    public class BackgroundDrawableViewBinding : MvxAndroidTargetBinding
    {
        public BackgroundDrawableViewBinding(View view)
            : base(view)
        {
        }

        public override Type TargetType => typeof(int);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (target is View view && value is int resourceId)
            {
                view.SetBackgroundResource(resourceId);
            }
        }
    }
}
