/*
 * Shows a chat as an endless, inverted message list with a photo button and an options popup, all
 * driven by the chat view model. A template selector maps each item view model to its layout,
 * using the layout resource id itself as the view type. On the first view creation of a fragment
 * instance, the view model's image size options are converted from dp to pixels, and the fragment
 * subscribes to the view model's options and scroll events. Later view creations only rebuild the
 * view wiring, so the conversions and subscriptions happen once per instance.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform.WeakSubscription;
using BriteRen.Common.EventArguments;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;
using BriteRen.Droid.Views.CustomComponents.CustomDialogs;
using static BriteRen.Common.ViewModels.Guns.ChatViewModel;

namespace BriteRen.Droid.Views.Guns
{
    [MvxFragmentPresentation(
    typeof(GunChatContainerViewModel),
    Resource.Id.content_frame, true,
    int.MinValue,
    Resource.Animation.slide_out_to_right,
    Resource.Animation.slide_in_from_left,
    int.MinValue)]
    [Register("ChatFragment")]
    public class ChatFragment : BaseFragment<ChatViewModel>
    {
        /// <summary>
        /// Guards the one-time work: converting again would rewrite already converted sizes, and
        /// subscribing again would make each event run its handler twice.
        /// </summary>
        private bool _setUpImageSize = true;
        /// <summary>
        /// Reassigned on every OnCreateView, so handlers that read it reach the current view rather
        /// than the one that existed when they were subscribed.
        /// </summary>
        private View _view;
        /// <summary>
        /// Holds the most recent photo dialog; each press creates a new one.
        /// </summary>
        private PhotoOptionsCustomDialog _customDialog;

        public ChatFragment() { }

        protected override int LayoutId => Resource.Layout.chat_layout;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            var chatMessageRecyclerView = _view.FindViewById<EndlessRecyclerView>(Resource.Id.chatMessageRecyclerView);
            chatMessageRecyclerView.ItemTemplateSelector = new ChatMessageTemplateSelector();
            chatMessageRecyclerView.Inverted = true;

            var buttonPicture = _view.FindViewById<FrameLayout>(Resource.Id.buttonPicture);
            buttonPicture.Click += OnPictureButtonPressed;

            if (_setUpImageSize)
            {
                _setUpImageSize = false;

                // Heights, widths and the corner radius are overwritten in place, so from here on
                // they hold converted values; the int cast drops any fraction.
                ViewModel.GunOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Height);
                ViewModel.GunOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Width);

                ViewModel.GunListOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GunListOptions.Height);
                ViewModel.GunListOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GunListOptions.Width);

                ViewModel.CoverImageOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.CoverImageOptions.Height);
                ViewModel.CoverImageOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.CoverImageOptions.Width);

                ViewModel.CoverImageOptions.CornerRadius = (int)Context.ConvertDpToPixels(ViewModel.CoverImageOptions.CornerRadius);

                ViewModel.OptionsPressed += ShowChatOptions;

                // The recycler view is looked up in the latest view; ItemsCount of zero asks for
                // position -1.
                ViewModel.ScrollToBottom += (sender, e) =>
                {
                    _view.FindViewById<EndlessRecyclerView>(Resource.Id.chatMessageRecyclerView).ScrollToPosition(ViewModel.ItemsCount - 1);
                };
            }

            return _view;
        }

        private void OnPictureButtonPressed(object sender, EventArgs e)
        {
            // The dialog receives the view model's take-photo and select-photo commands, so the
            // chosen action runs in the view model.
            _customDialog = new PhotoOptionsCustomDialog(_view.Context, ViewModel.TakePhotoCommand, ViewModel.SelectPhotoCommand);
            _customDialog.Show();
        }

        private void ShowChatOptions(object sender, OptionsMenuEventArguments optionArgs)
        {
            // The popup is anchored to the chatOptions image in the fragment's current view.
            var chatOptions = View.FindViewById<ImageView>(Resource.Id.chatOptions);

            var popup = new PopupMenu(Context, chatOptions);

            // Items from the inflated menu resource come first, and one item per option key is
            // added after them, titled with that key.
            popup.MenuInflater.Inflate(Resource.Menu.popup_menu_main, popup.Menu);

            var options = optionArgs.Options;

            foreach (var option in options.Keys)
            {
                popup.Menu.Add(option);
            }

            popup.MenuItemClick += (option, e) =>
            {
                // The clicked item's title is used as the dictionary key; a blank title, a title
                // with no matching option or a null action does nothing.
                string keyName = e?.Item?.TitleFormatted?.ToString();

                if (!string.IsNullOrWhiteSpace(keyName)
                    && options.TryGetValue(keyName, out var optionAction)
                    && optionAction != null)
                {
                    optionAction.Invoke();
                }
            };
            popup.Show();
        }
    }

    /// <summary>
    /// Picks the layout for each chat list item from its view model type and, for messages, images
    /// and recommendations, from whether the current user sent it.
    /// </summary>
    public class ChatMessageTemplateSelector : IMvxTemplateSelector
    {
        private enum MessageTypes
        {
            SentMessage,
            ReceivedMessage,
            SentImage,
            ReceivedImage,
            UserJoinedLeft,
            ReceivedRecommendMessage,
            SentRecommendMessage,
            Typing
        }

        /// <summary>
        /// Values are layout resource ids, which double as the view types handed to the list.
        /// </summary>
        private readonly Dictionary<MessageTypes, int> _typeMapping;

        public ChatMessageTemplateSelector()
        {
            _typeMapping = new Dictionary<MessageTypes, int>
            {
               { MessageTypes.SentMessage, Resource.Layout.list_item_chat_sent },
               { MessageTypes.ReceivedMessage, Resource.Layout.list_item_chat_received },
               { MessageTypes.SentImage, Resource.Layout.list_item_chat_image_sent },
               { MessageTypes.ReceivedImage, Resource.Layout.list_item_chat_image_received },
               { MessageTypes.UserJoinedLeft, Resource.Layout.chat_user_joined_left_item },
               { MessageTypes.ReceivedRecommendMessage, Resource.Layout.list_item_chat_received_reommend },
               { MessageTypes.SentRecommendMessage, Resource.Layout.list_item_chat_sent_reommend },
               { MessageTypes.Typing, Resource.Layout.a_bit_later_list_item },
            };
        }

        public int GetItemViewType(object forItemObject)
        {
            // Type checks run in order, and the first match decides the layout.
            if (forItemObject is ChatMessageItemViewModel chatMessageModel)
            {
                return (chatMessageModel.IsCurrentUser)
                    ? _typeMapping[MessageTypes.SentMessage]
                    : _typeMapping[MessageTypes.ReceivedMessage];
            }

            if (forItemObject is ChatImageItemViewModel chatMessageImageModel)
            {
                return (chatMessageImageModel.IsCurrentUser)
                    ? _typeMapping[MessageTypes.SentImage]
                    : _typeMapping[MessageTypes.ReceivedImage];
            }

            if (forItemObject is GunJoinedLeftChatItemViewModel userJoinedLeftModel)
            {
                return _typeMapping[MessageTypes.UserJoinedLeft];
            }

            if (forItemObject is ChatRecommendItemViewModel chatRecommendItemViewModel)
            {
                return (chatRecommendItemViewModel.IsCurrentUser)
                    ? _typeMapping[MessageTypes.SentRecommendMessage]
                    : _typeMapping[MessageTypes.ReceivedRecommendMessage];
            }

            if (forItemObject is TypingViewModel typingViewModel)
            {
                return _typeMapping[MessageTypes.Typing];
            }

            // Items of any other type get view type 0, which GetItemLayoutId passes back unchanged
            // as layout id 0.
            return 0;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            // View types are already layout ids, so no lookup is needed.
            return fromViewType;
        }
    }
}
