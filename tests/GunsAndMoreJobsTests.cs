/*
 * The signed-in user is driven through TestHost commands, while every other user acts through the
 * nested Api class. Api sends raw HTTP to the backend's REST routes and to chat service routes on
 * the same local server, and fails the test on any unsuccessful reply. Tests set up friendships,
 * invites, channels, messages and syndicates through Api, drive the app, then check both view
 * model state and what the server returns. ChooseOption reads the numbered options menu the host
 * prints, queues the entry's number and any follow-up answers, and opens the menu again so the
 * queued answers make the pick. Unreachable replaces the registered REST client singleton with a
 * wrapper that fails requests to one route, and one test points the chat client at a local
 * listener that answers every request with 503.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BriteRen.Common;
using BriteRen.Common.Helpers;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Alerts;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Common.ViewModels.Shoots;
using MvvmCross.Core.Navigation;
using SendBird;
using Xunit;

namespace BriteRen.Tests
{
    /// <summary>
    /// Jobs 30-38 (guns tab, chat, invites, syndicates, alerts). The signed-in user is driven
    /// through the app; other guns act through raw HTTP to the stand-in server (Api below).
    /// </summary>
    public partial class GunsAndMoreJobsTests
    {
        // Job 30: an accepted gun's chat shows its unread message, the main screen counts it, and a received invite shows the banner.
        [Fact]
        public async Task GunsTabListsChatsWithUnreadCountAndInvitationBanner()
        {
            // Login reads the new user's id and token and registers the user with the chat
            // service, so later Api calls can act as them.
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var friend = await Api.Register("Bob");
            // Friends makes the two users an accepted connection, so the guns tab lists a chat
            // with the friend.
            await Api.Friends(friend, me);
            // The friend posts into the distinct two-person channel, which gives the app's chat an
            // unread message.
            await Api.Say(friend, await Api.Channel(friend, me), "Morning!");
            // A third user's invite is left pending, which must raise the pending invitations
            // banner.
            await Api.Invite(await Api.Register("Cat"), me);

            await h.Run("tab 3");
            // Both conditions are awaited in one predicate, so the assertions below see both the
            // chat and the banner.
            var guns = await h.WaitFor<GunsViewModel>(vm => vm.GunChats?.Count == 1 && vm.ShowPendingInvitationsBanner);
            Assert.True(guns.GunChats[0].HasUnreadMessages);
            // The preview text joins the sender's first name and the message.
            Assert.Equal("Bob: Morning!", guns.GunChats[0].Message);
            // The unread count lives on the main screen, so the presenter's current view model is
            // cast to it.
            Assert.Equal(1, ((MainScreenViewModel)h.Host.Presenter.CurrentViewModel).UnreadChatCount);

            // The chat service's page of earlier messages holds the message, once loaded.
            var page = await TestHost.Resolve<IChatService>().LoadPreviousMessages(guns.GunChats[0].Channel, 10, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Assert.Equal("Morning!", Assert.IsType<UserMessage>(Assert.Single(page)).Message);
        }

        // Job 30, chat server down: a failed connect is tried again when a screen appears, not at once in a loop.
        [Fact]
        public async Task ChatConnectNotRetriedInALoopWhileTheChatServerIsDown()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            var down = new TcpListener(IPAddress.Loopback, 0);
            down.Start();
            var connects = 0;
            // The background loop accepts one connection at a time and counts requests whose first
            // line mentions /connect. It answers every request with 503, an empty body and a
            // closed connection.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    using var client = await down.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    if ((await new StreamReader(stream).ReadLineAsync())?.Contains("/connect") == true)
                    {
                        // Interlocked keeps the count consistent with the test thread that reads
                        // it.
                        Interlocked.Increment(ref connects);
                    }
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 503 Service Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                }
            });
            // ApiUrl is static and process-wide, so the previous value is saved here and restored
            // in finally for the tests that follow.
            var api = SendBirdClient.ApiUrl;
            SendBirdClient.ApiUrl = $"http://127.0.0.1:{((IPEndPoint)down.LocalEndpoint).Port}/sendbird";
            try
            {
                using var h = await TestHost.StartAsync();
                await h.SignUpAsync();
                // Two seconds gives a retry loop time to show itself. Between 1 and 3 connects
                // means the app tried to connect but did not keep retrying at once.
                await Task.Delay(2000);
                Assert.InRange(connects, 1, 3);
            }
            finally
            {
                SendBirdClient.ApiUrl = api;
                // Stopping the listener ends its accept loop.
                down.Stop();
            }
        }

        // Job 31: one gun sends a message through the app; the other receives it through the chat stand-in.
        [Fact]
        public async Task ChatMessageSentByOneGunReachesTheOther()
        {
            string folder, email;
            // The first host signs up the receiving gun and keeps its folder, so the app can be
            // restarted as that user at the end.
            using (var hb = await TestHost.StartAsync())
            {
                email = await hb.SignUpAsync(firstName: "Bea");
                folder = hb.Folder;
            }
            // Logging in again registers the receiver with the chat service under the nickname
            // used in the chat.
            var bea = await Api.Login(email, "Bea");

            using (var ha = await TestHost.StartAsync())
            {
                // The sender signs up in a second host and is made friends with the receiver, so
                // the sender's guns tab holds one chat.
                await Api.Friends(await Api.Login(await ha.SignUpAsync(firstName: "Al"), "Al"), bea);
                await OpenFirstGunChat(ha);
                await ha.Run("Message = Hello Bea");
                await ha.Run("SendMessageCommand");
                // IsCurrentUser marks the sent message as the sender's own.
                await ha.WaitFor<ChatViewModel>(vm => vm.Items.OfType<ChatMessageItemViewModel>().Any(m => m.Message == "Hello Bea" && m.IsCurrentUser));
                // A picture is confirmed in a dialog over the chat, and shows in it once sent.
                await ha.Run("SelectPhotoCommand");
                await ha.WaitFor<ConfirmImageMessageViewModel>();
                await ha.Run("SendImageCommand");
                await ha.WaitFor<ChatViewModel>(vm => vm.Items.OfType<ChatImageItemViewModel>().Any(m => m.IsCurrentUser));
            }

            // Starting from the saved folder restores the receiver's session, so the main screen
            // shows without a sign-up.
            using var h = await TestHost.StartAsync(folder);
            await h.WaitFor<MainScreenViewModel>();
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.GunChats?.Count == 1 && vm.GunChats[0].HasUnreadMessages);
            await h.Run("ItemSelectedCommand GunChats[0]");
            // The same text must now appear as someone else's message.
            await h.WaitFor<ChatViewModel>(vm => vm.Items?.OfType<ChatMessageItemViewModel>().Any(m => m.Message == "Hello Bea" && !m.IsCurrentUser) == true);
        }

        // Job 31, live path: a message arriving while the chat is open is added to it; blank text is not sent.
        [Fact]
        public async Task OpenChatShowsIncomingMessageAndSendsNoBlankText()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            await Api.Friends(me, bob);
            var chat = await OpenFirstGunChat(h);

            // The quotes keep the spaces as the value, so the message is whitespace only.
            await h.Run("Message = \"   \"");
            await h.Run("SendMessageCommand");
            await Api.Say(bob, await Api.Channel(bob, me), "Live one");

            chat = await h.WaitFor<ChatViewModel>(vm => vm.Items?.OfType<ChatMessageItemViewModel>().Any(m => m.Message == "Live one" && !m.IsCurrentUser) == true);
            // Exactly one message item means the blank text produced none.
            Assert.Single(chat.Items.OfType<ChatMessageItemViewModel>());

            // A recommendation arriving live shows as one, as it does from the history.
            await Api.Recommend(bob, await Api.Channel(bob, me), "Fenmarsh", "loc1/Free on 10/12?");
            await h.WaitFor<ChatViewModel>(vm => vm.Items.OfType<ChatRecommendItemViewModel>().Any(r => r.LocationName == "Fenmarsh" && r.LocationId == "loc1" && r.RecommendMessage == "Free on 10/12?"));
        }

        // Job 31, no channel: a chat screen opened with parameters lacking a channel closes without error.
        [Fact]
        public async Task ChatOpenedWithoutChannelClosesQuietly()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();

            // Navigating directly with empty parameters opens a chat that has no channel.
            await TestHost.Resolve<IMvxNavigationService>().Navigate<ChatViewModel, ChatViewModel.Parameters>(new ChatViewModel.Parameters());

            // The container remains on screen once the chat closes, and the host output must hold
            // no "[error]" line.
            await h.WaitFor<GunChatContainerViewModel>();
            Assert.DoesNotContain("[error]", h.Output);
        }

        // Job 32: phone contacts (one with an e-mail, one with a number only) are invited with a message.
        [Fact]
        public async Task InviteGunsFromPhoneContacts()
        {
            using var h = await TestHost.StartAsync();
            var eve = await Api.Register("Eve");
            // contacts.json in the host folder supplies the phone contacts: one with a registered
            // user's e-mail and one with only a phone number. Random.Next(100, 999) gives a suffix
            // from 100 to 998, so repeated runs use different numbers.
            File.WriteAllText(Path.Combine(h.Folder, "contacts.json"),
                $"[{{\"name\":\"Eve Gun\",\"email\":\"{eve.Email}\"}},{{\"name\":\"Dan Phone\",\"phone\":\"07700 900{new Random().Next(100, 999)}\"}}]");
            var me = await Api.Login(await h.SignUpAsync());

            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading);
            await h.Run("InviteNewGunCommand");
            var contacts = await h.WaitFor<ContactsViewModel>(vm => vm.Items?.OfType<ContactsItemViewModel>().Count() == 2);
            // The contact whose e-mail belongs to a registered user must be flagged as such.
            Assert.True(contacts.Items.OfType<ContactsItemViewModel>().Single(c => c.ContactName == "Eve Gun").ShowRegistedUser);
            // Only rows that are contact items are selected, by their index in the full Items
            // list, so any other kind of row is skipped.
            foreach (var i in Enumerable.Range(0, contacts.Items.Count).Where(i => contacts.Items[i] is ContactsItemViewModel))
            {
                await h.Run($"ItemSelectCommand Items[{i}]");
            }
            await h.Run("ConfirmCommand");
            await h.WaitFor<InvitationMessageViewModel>();
            await h.Run("Message = Come shooting");
            await h.Run("ConfirmMessageCommand");

            await h.WaitFor<ConfirmationScreenViewModel>();
            // Both invites must appear on the server as entries with accepted 0, and one of them
            // must be the registered contact.
            var guns = (await Api.Call(me, HttpMethod.Get, "/guns"))["contents"].AsArray();
            Assert.Equal(2, guns.Count(g => (int)g["accepted"] == 0));
            Assert.Contains(guns, g => (string)g["_id"] == eve.Id);
        }

        // Job 33: a syndicate is created with an accepted gun; both become members and the guns tab lists its chat.
        [Fact]
        public async Task CreateSyndicateWithAcceptedGun()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            await Api.Friends(me, bob);

            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.GunChats?.Count == 1);
            await h.Run("CreateNewSyndicateCommand");
            // The only accepted gun is the one offered for the syndicate.
            await h.WaitFor<CreateSyndicateViewModel>(vm => vm.Items?.Count == 1);
            await h.Run("ItemSelectCommand Items[0]");
            await h.Run("CreateSyndicateCommand");
            await h.WaitFor<InvitationMessageViewModel>();
            await h.Run("Message = Welcome");
            await h.Run("ConfirmMessageCommand");

            await h.WaitFor<MainScreenViewModel>();
            // The syndicate is read back as the invited member and must list the creator among its
            // guns.
            var syndicates = (await Api.Call(bob, HttpMethod.Get, "/syndicates"))["contents"].AsArray();
            Assert.Contains(me.Id, Assert.Single(syndicates)["guns"].AsArray().Select(g => (string)g["_id"]));
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.SyndicateChats?.Count == 1);
        }

        // Job 34: leaving a syndicate from its chat removes the user from the syndicate and its channel, and closes the chat.
        [Fact]
        public async Task LeaveSyndicateFromItsChat()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            // Api.Syndicate creates both the chat channel and the backend syndicate, and returns
            // the channel url used below to check membership.
            var url = await Api.Syndicate(me, await Api.Register("Bob"));
            await OpenFirstSyndicateChat(h);

            // "y" answers the confirmation that follows picking Leave.
            await ChooseOption(h, StringResources.LeaveSyndicate, "y");

            await h.WaitFor<MainScreenViewModel>();
            Assert.Empty((await Api.Call(me, HttpMethod.Get, "/syndicates"))["contents"].AsArray());
            // The channel url is escaped because it is placed inside a path.
            Assert.DoesNotContain(me.Id, (await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}"))["members"].AsArray().Select(m => (string)m["user_id"]));
            await h.Run("tab 3");
            // With the membership gone, the guns tab must load with zero syndicate chats.
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading && vm.SyndicateChats?.Count == 0);
        }

        // Job 34, rename: the new name reaches the channel and the open chat's title.
        [Fact]
        public async Task RenameSyndicateUpdatesChannelAndTitle()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var url = await Api.Syndicate(me, await Api.Register("Bob"));
            await OpenFirstSyndicateChat(h);

            // The answer after the menu pick is the new name.
            await ChooseOption(h, StringResources.RenameSyndicate, "Wood Pigeons");

            // The chat service must hold the new name on the channel itself.
            Assert.Equal("Wood Pigeons", (string)(await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}"))["name"]);
            await h.WaitFor<ChatViewModel>(vm => vm.Title == "Wood Pigeons");
            await h.Run("back");
            // Going back shows the guns tab, whose single syndicate entry must carry the new
            // caption.
            await h.WaitFor<GunsViewModel>(vm => vm.SyndicateChats?.SingleOrDefault()?.Caption == "Wood Pigeons");
        }

        // Job 35: a two-person chat offers no "add to syndicate" without syndicates; unfriending ends the connection and closes the chat.
        [Fact]
        public async Task UnfriendGunFromTwoPersonChat()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            await Api.Friends(me, await Api.Register("Bob"));
            await OpenFirstGunChat(h);

            // Each menu entry prints as "[n] text", so counting those markers gives the number of
            // entries. Two entries means there is no add-to-syndicate entry while the user has no
            // syndicates.
            Assert.Equal(2, Regex.Matches(await OpenOptions(h), @"\[\d+\] ").Count);

            await ChooseOption(h, StringResources.UnfriendThisGun, "y");

            await h.WaitFor<MainScreenViewModel>();
            // The user's guns list on the server must be empty after unfriending.
            Assert.Empty((await Api.Call(me, HttpMethod.Get, "/guns"))["contents"].AsArray());
        }

        // Job 35, add to a syndicate: the chat's gun joins the syndicate picked, and its chat.
        [Fact]
        public async Task AddGunToSyndicateFromTwoPersonChat()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            await Api.Friends(me, bob);
            // The syndicate is made with a third user, so the chat's gun is not yet in it.
            var url = await Api.Syndicate(me, await Api.Register("Cat"));
            await OpenFirstGunChat(h);

            // The menu entry's text includes the gun's first name, so it is formatted before
            // matching.
            await ChooseOption(h, string.Format(StringResources.AddToSyndicate, "Bob"));
            var invite = await h.WaitFor<GunsInviteViewModel>(vm => !vm.Loading && vm.SyndicateList?.Count == 1);
            // The list instance is kept to check at the end that the screen did not rebuild it.
            var listed = invite.SyndicateList;
            await h.Run("DoOnSyndicateSelectedCommand SyndicateList[0]");
            await h.WaitFor<SimpleGunPickerViewModel>(vm => vm.Items?.Count > 0);
            await h.Run("ConfirmSelectionCommand");
            await h.Run("back"); // the picker's container activity is left empty, as on the phone

            await h.WaitFor<ChatViewModel>();
            var syndicate = Assert.Single((await Api.Call(me, HttpMethod.Get, "/syndicates"))["contents"].AsArray());
            Assert.Contains(bob.Id, syndicate["guns"].AsArray().Select(g => (string)g["_id"]));
            // The gun must have joined both the backend syndicate and its chat channel.
            Assert.Contains(bob.Id, (await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}"))["members"].AsArray().Select(m => (string)m["user_id"]));
            // Bob leaves the syndicate's chat; the guns tab's next channel list does not invite him back,
            // and the closed invite screen no longer rebuilds when the guns tab asks for the channels.
            await Api.Send(HttpMethod.Put, $"{Api.Chat}group_channels/{Uri.EscapeDataString(url)}/leave", null, null, bob);
            await h.Run("back");
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading && vm.SyndicateChats?.Count == 1);
            // A one-second pause gives any re-invite or rebuild time to happen before the checks.
            await Task.Delay(1000);
            Assert.DoesNotContain(bob.Id, (await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}"))["members"].AsArray().Select(m => (string)m["user_id"]));
            // The same reference means the closed invite screen did not replace its list.
            Assert.Same(listed, invite.SyndicateList);
        }

        // Job 36: what the user has in common with a gun (a shared gun), then arrange a shoot with them.
        [Fact]
        public async Task InCommonWithGunThenArrangeShoot()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            var cat = await Api.Register("Cat");
            await Api.Friends(me, bob);
            await Api.Friends(me, cat);
            await Api.Friends(bob, cat);
            // With two friends, the guns tab must list two chats before the first is opened.
            await OpenFirstGunChat(h, 2);
            await h.Run("Message = Out on Saturday?");
            await h.Run("SendMessageCommand");

            await ChooseOption(h, StringResources.InCommonWithYou);
            var inCommon = await h.WaitFor<InCommonViewModel>(vm => !vm.Loading && vm.HasGunsInCommon);
            // Which friend's chat comes first is not fixed, so the expected shared gun is
            // whichever friend the screen is not about.
            var other = inCommon.Gun.Id == bob.Id ? cat : bob;
            Assert.Equal(other.Id, ((GunsInviteGunItemViewModel)Assert.Single(inCommon.GunsInCommon)).Gun.Id);

            // Chat with the gun opens the chat already held with them.
            await h.Run("ChatWithCommand");
            // The command must open the existing chat, which is shown by the message sent earlier.
            await h.WaitFor<ChatViewModel>(vm => vm.Items?.OfType<ChatMessageItemViewModel>().Any(m => m.Message == "Out on Saturday?") == true);
            await ChooseOption(h, StringResources.InCommonWithYou);
            await h.WaitFor<InCommonViewModel>(vm => !vm.Loading);
            await h.Run("CreateShootWithGunCommand");
            await h.WaitFor<ArrangeShootViewModel>();
        }

        // Job 36, reload: once no shoot is shared any more, the reload empties the shoots in common.
        [Fact]
        public async Task InCommonReloadWithNoShootLeftEmptiesTheShoots()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            await Api.Friends(me, bob);
            // The shoot is a private event seven days ahead with the friend as a gun, which gives
            // exactly one shoot in common.
            var shoot = (string)(await Api.Send(HttpMethod.Post, "api/events", me.Token,
                new { privateEventLocation = "Home Farm", privateEventPostcode = "AB1 2CD", date = DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeMilliseconds(), guns = new[] { bob.Id } }))["_id"];
            await OpenFirstGunChat(h);
            await ChooseOption(h, StringResources.InCommonWithYou);
            var inCommon = await h.WaitFor<InCommonViewModel>(vm => !vm.Loading && vm.HasShootsInCommon);

            await h.Run("SeeAllShootInCommand");
            await h.WaitFor<InCommonListViewModel>(vm => vm.Items?.Count == 1);
            await h.Run("ItemClickCommand Items[0]");
            await h.WaitFor<UpcomingShootViewModel>();
            // The host takes Bob off the shoot (as on its guns list), then cancels it, which reloads the screen below.
            await Api.Send(HttpMethod.Post, $"api/events/{shoot}/guns?action=remove", me.Token, new[] { bob.Id });
            // The answer is queued before the command, so it is the one taken when cancelling asks
            // for confirmation.
            h.Answer("y");
            await h.Run("CancelOrLeaveEventCommand");

            // Polls up to 200 times at 50 ms each, about ten seconds, until the reload has
            // finished and the shoots are gone.
            for (var i = 0; i < 200 && (inCommon.Loading || inCommon.ShootsInCommon.Count > 0); i++)
            {
                await Task.Delay(50);
            }
            Assert.Empty(inCommon.ShootsInCommon);
            Assert.False(inCommon.HasShootsInCommon);
        }

        // Job 37: accept a received invitation and delete a sent one; then chat with the accepted gun, in place of the invitations.
        [Fact]
        public async Task PendingInvitationsAcceptReceivedAndDeleteSent()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var cat = await Api.Register("Cat");
            var dan = await Api.Register("Dan");
            // The first call creates an invite the user receives; the second creates one the user
            // sends.
            await Api.Invite(cat, me);
            await Api.Invite(me, dan);

            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading && vm.ShowPendingInvitationsBanner);
            await h.Run("ViewInvitesCommand");
            var pending = await h.WaitFor<PendingInvitationsViewModel>();
            Assert.Equal(cat.Id, Assert.Single(pending.InvitationsReceivedList).Sender.Id);
            Assert.Equal(dan.Id, Assert.Single(pending.InvitationsSentList).Sender.Id);

            // The command is run on the item addressed by its path, not passed an item as a
            // parameter.
            await h.Run("InvitationsReceivedList[0].AcceptInviteCommand");
            await h.Run("ItemDeletedCommand InvitationsSentList[0]");

            // After accepting, the received item offers a chat, and the deleted sent invite is
            // gone from the list.
            Assert.True(pending.InvitationsReceivedList[0].ShowChatButton);
            Assert.Empty(pending.InvitationsSentList);
            var guns = (await Api.Call(me, HttpMethod.Get, "/guns"))["contents"].AsArray();
            // The accepted connection shows as accepted 1 on the server, and the deleted invite
            // leaves no entry for its recipient.
            Assert.Equal(1, (int)Assert.Single(guns, g => (string)g["_id"] == cat.Id)["accepted"]);
            Assert.DoesNotContain(guns, g => (string)g["_id"] == dan.Id);

            await h.Run("InvitationsReceivedList[0].ChatCommand");
            await h.WaitFor<ChatViewModel>();
            // The chat must open above its container on the main screen, with the pending
            // invitations screen no longer in the stack.
            Assert.Equal(new[] { typeof(MainScreenViewModel), typeof(GunChatContainerViewModel), typeof(ChatViewModel) },
                h.Host.Presenter.Stack.Select(s => s.ViewModel.GetType()));
        }

        // Job 37, error path: accepting an invitation the sender has withdrawn fails quietly, without offering a chat.
        [Fact]
        public async Task AcceptingWithdrawnInvitationFailsQuietly()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var cat = await Api.Register("Cat");
            await Api.Invite(cat, me);
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading && vm.ShowPendingInvitationsBanner);
            await h.Run("ViewInvitesCommand");
            var pending = await h.WaitFor<PendingInvitationsViewModel>(vm => vm.HasReceivedInvitations);
            // The sender removes the connection before the user accepts, so the accept request
            // meets a withdrawn invite.
            await Api.Call(cat, HttpMethod.Put, "/removeGun", new { gunId = me.Id });

            // Run returns what the command printed, which must not contain "[error]".
            var printed = await h.Run("InvitationsReceivedList[0].AcceptInviteCommand");

            Assert.DoesNotContain("[error]", printed);
            Assert.False(pending.InvitationsReceivedList[0].ShowChatButton);
            // Loading must be reset after the failure, and no chat button may be shown.
            Assert.False(pending.InvitationsReceivedList[0].Loading);
        }

        // Job 38: the home tray counts unread alerts; opening them marks them read, and a gun invite is declined there.
        [Fact]
        public async Task AlertsMarkedReadAndGunInviteDeclined()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var cat = await Api.Register("Cat");
            await Api.Invite(cat, me);

            await h.Run("HomeDrawerOpenCommand");
            // The pending invite counts as one unread alert in the tray.
            await h.WaitFor<MainScreenViewModel>(vm => vm.HomeDrawer.AlertCount == 1);
            await h.Run("ShowAlertsCommand");
            var alerts = await h.WaitFor<AlertsViewModel>();
            Assert.IsType<GunInviteItemViewModel>(Assert.Single(alerts.Items));
            // Opening the alerts must mark them read on the server.
            Assert.True((bool)(await Api.Call(me, HttpMethod.Get, "/notifications"))["contents"][0]["read"]);

            await h.Run("Items[0].DeclineCommand");

            Assert.True(((GunInviteItemViewModel)alerts.Items[0]).ShowDeclineBanner);
            var catGuns = (await Api.Call(cat, HttpMethod.Get, "/guns"))["contents"].AsArray();
            // The inviter's list keeps one entry, whose accepted value the assertion expects to be
            // 2 after the decline.
            Assert.Equal(2, (int)Assert.Single(catGuns)["accepted"]);
        }

        // Job 38, syndicate invite: the alert's gallery of the syndicate's guns shows their avatars at the alert's size.
        [Fact]
        public async Task SyndicateInviteAlertShowsGunsAtItsSize()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var bob = await Api.Register("Bob");
            // Call with an empty path targets the user resource itself, which sets the avatar.
            await Api.Call(bob, HttpMethod.Put, "", new { avatar = "http://localhost:5080/image/upload/bob.png" });
            // The other user owns the syndicate with the signed-in user as a member, which
            // produces a syndicate invite alert.
            await Api.Syndicate(bob, me);

            await h.Run("HomeDrawerOpenCommand");
            await h.WaitFor<MainScreenViewModel>(vm => vm.HomeDrawer.AlertCount == 1);
            await h.Run("ShowAlertsCommand");
            var alerts = await h.WaitFor<AlertsViewModel>();
            var invite = Assert.IsType<SyndicateInviteItemViewModel>(Assert.Single(alerts.Items));
            // The expected image url is built with the alert's SyndicateOptions, so the gallery
            // must use that size.
            Assert.Contains(invite.UserGalleryItemCollection, g => g.Image == CloudinaryHelper.ToCloudinaryUrl("http://localhost:5080/image/upload/bob.png", alerts.SyndicateOptions));
        }

        /// <summary>
        /// Waiting for an exact count ensures the list has loaded before index 0 is clicked.
        /// </summary>
        private static async Task<ChatViewModel> OpenFirstGunChat(TestHost h, int gunCount = 1)
        {
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.GunChats?.Count == gunCount);
            await h.Run("ItemSelectedCommand GunChats[0]");
            return await h.WaitFor<ChatViewModel>();
        }

        private static async Task<ChatViewModel> OpenFirstSyndicateChat(TestHost h)
        {
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.SyndicateChats?.Count == 1);
            await h.Run("ItemSelectedCommand SyndicateChats[0]");
            return await h.WaitFor<ChatViewModel>();
        }

        /// <summary>Opens the chat's options menu and returns the line it printed; nothing is picked.</summary>
        private static async Task<string> OpenOptions(TestHost h) => Regex.Match(await h.Run("OptionsCommand"), @"\[options\].*").Value;

        /// <summary>Picks the entry starting with the given text from the chat's options menu, then gives the answers that follow.</summary>
        private static async Task ChooseOption(TestHost h, string option, params string[] then)
        {
            // The regex takes the number of the first entry whose text starts with the option. The
            // option is escaped, so characters such as parentheses match literally.
            var number = Regex.Match(await OpenOptions(h), $@"\[(\d+)\] {Regex.Escape(option)}").Groups[1].Value;
            // The entry number is queued first, followed by any answers the picked entry asks for,
            // all before the menu is opened again below.
            h.Answer(then.Prepend(number).ToArray());
            await h.Run("OptionsCommand");
        }

        /// <summary>Other guns, acting on the stand-in server directly (backend and chat).</summary>
        private static class Api
        {
            /// <summary>
            /// One HttpClient is shared by all calls, and every path is relative to its base
            /// address.
            /// </summary>
            private static readonly HttpClient Http = new HttpClient { BaseAddress = new Uri("http://localhost:5080/") };
            /// <summary>
            /// Chat service routes sit under the app id from the shared config.
            /// </summary>
            public static string Chat => $"sendbird/{SharedConfig.Instance.SendBirdAppID}/v3/";

            /// <summary>
            /// Token is the bearer token for backend calls, and Id also identifies the user on chat
            /// routes through the User-Id header.
            /// </summary>
            public sealed record User(string Id, string Token, string Email);

            public static async Task<User> Register(string firstName)
            {
                // Each user gets a fresh e-mail and the shared test password, then logs in to
                // learn its id and token.
                var email = TestHost.NewEmail();
                await Send(HttpMethod.Post, "api/auth/register", null, new { email, password = TestHost.Password, firstName, lastName = "Gun" });
                return await Login(email, firstName);
            }

            /// <summary>Signs in and makes sure the user is known to the chat service.</summary>
            public static async Task<User> Login(string email, string nickname = "Test")
            {
                // The login reply's access_token is a JWT, whose middle dot-separated part holds
                // the claims.
                var token = (string)(await Send(HttpMethod.Post, "api/auth/login", null, new { email, password = TestHost.Password }))["access_token"];
                // base64url uses '-' and '_' where standard Base64 uses '+' and '/'.
                var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
                // Padding brings the length to a multiple of four. For a payload of length 10, 10
                // % 4 = 2 and (4 - 2) % 4 = 2, so two '=' are added; a length of 12 gets none.
                var claims = JsonNode.Parse(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=')));
                var user = new User((string)claims["userId"], token, email);
                // Creates the user on the chat service with the given nickname, so chat calls can
                // act as them.
                await Send(HttpMethod.Post, Chat + "users", null, new { user_id = user.Id, nickname, profile_url = "" });
                return user;
            }

            public static Task<JsonNode> Call(User user, HttpMethod method, string path, object body = null)
            {
                // Every per-user backend route sits under api/users/{id} and is authorised with
                // that user's token.
                return Send(method, $"api/users/{user.Id}{path}", user.Token, body);
            }

            /// <summary>from invites to, and to accepts.</summary>
            public static Task Invite(User from, User to)
            {
                // The invite is made by e-mail, which is why User carries the address.
                return Call(from, HttpMethod.Put, "/addGun", new { email = to.Email });
            }

            public static async Task Friends(User from, User to)
            {
                await Invite(from, to);
                // The invited user accepts by the inviter's id, which completes the connection.
                await Call(to, HttpMethod.Put, "/acceptGun", new { gun = from.Id });
            }

            /// <summary>The distinct two-person channel, as the app creates it.</summary>
            public static async Task<string> Channel(User from, User to)
            {
                // is_distinct asks for the existing channel between the same members if there is
                // one, so the friend posts into the channel the app also shows.
                return (string)(await Send(HttpMethod.Post, Chat + "group_channels", null, new { user_ids = new[] { to.Id }, is_distinct = true }, from))["channel_url"];
            }

            public static Task Say(User from, string url, string text)
            {
                // MESG posts plain text as the user named in the User-Id header.
                return Send(HttpMethod.Post, $"{Chat}group_channels/{Uri.EscapeDataString(url)}/messages", null, new { message_type = "MESG", message = text }, from);
            }

            public static Task Recommend(User from, string url, string name, string data)
            {
                // The recommendation is sent as a FILE message with the recommendation custom file
                // type, and the data string carries its content.
                return Send(HttpMethod.Post, $"{Chat}group_channels/{Uri.EscapeDataString(url)}/messages", null,
                    new { message_type = "FILE", url = "http://localhost:5080/cover.png", name, file_type = SendBirdResources.CustomTypeRecommend, data }, from);
            }

            public static Task<JsonNode> ChatGet(User user, string path)
            {
                return Send(HttpMethod.Get, Chat + path, null, null, user);
            }

            /// <summary>A syndicate of owner and member with its chat channel; returns the channel url.</summary>
            public static async Task<string> Syndicate(User owner, User member)
            {
                // A non-distinct channel with custom_type "Syndicate" is made first, then the
                // backend syndicate points at it through chatUrl.
                var url = (string)(await Send(HttpMethod.Post, Chat + "group_channels", null,
                    new { user_ids = new[] { member.Id }, is_distinct = false, name = "Our Syndicate", custom_type = "Syndicate" }, owner))["channel_url"];
                await Send(HttpMethod.Post, "api/syndicates", owner.Token, new { name = "Our Syndicate", chatUrl = url, guns = new[] { new { _id = member.Id } } });
                return url;
            }

            /// <summary>
            /// Adds a bearer token for backend calls and a User-Id header for chat calls, and sends
            /// any body as JSON. It fails the test on a non-success status, with the method, path,
            /// code and reply in the message; an empty reply gives null.
            /// </summary>
            public static async Task<JsonNode> Send(HttpMethod method, string path, string token, object body, User chatUser = null)
            {
                using var request = new HttpRequestMessage(method, path);
                if (token != null)
                {
                    request.Headers.Add("Authorization", "Bearer " + token);
                }
                if (chatUser != null)
                {
                    request.Headers.Add("User-Id", chatUser.Id);
                }
                if (body != null)
                {
                    request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
                }
                using var response = await Http.SendAsync(request);
                var text = await response.Content.ReadAsStringAsync();
                Assert.True(response.IsSuccessStatusCode, $"{method} {path}: {(int)response.StatusCode} {text}");
                return string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);
            }
        }

        // Job 30, error path: a network error while the guns tab loads its invitations, or its syndicates, leaves the tab loaded and the app running.
        [Fact]
        public async Task GunsTabLoadsThroughNetworkErrors()
        {
            // Each route gets its own host and user, so a failure on one route does not carry over
            // to the other.
            foreach (var route in new[] { "/notifications", "/syndicates" })
            {
                using var h = await TestHost.StartAsync();
                var me = await Api.Login(await h.SignUpAsync());
                await Api.Friends(me, await Api.Register("Bob"));
                // Set after sign-up, so only services resolved from here on meet the failing
                // route.
                Unreachable.Set(route);

                await h.Run("tab 3");
                // With syndicates failing, the chat count is not checked. With notifications
                // failing, the one chat must still load.
                await h.WaitFor<GunsViewModel>(vm => !vm.Loading && (route == "/syndicates" || vm.GunChats?.Count == 1));
                Assert.DoesNotContain("[error]", h.Output);
            }
        }

        // Job 15 to a syndicate: back from the message and on again still recommends to its chat; a network error on sending shows an alert and lets the user send again.
        [Fact]
        public async Task RecommendToSyndicateAfterGoingBackAndFailing()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            // The user owns a syndicate, so the recommend screen lists exactly one.
            var url = await Api.Syndicate(me, await Api.Register("Bob"));
            await h.Run("tab 2");
            await h.WaitFor<ExploreViewModel>(e => e.ItemsCount > 0);
            await h.Run("SearchQuery = Fenmarsh");
            var explore = await h.WaitFor<ExploreViewModel>(e => e.Items.Any(i => i.Location?.Title.Contains("Fenmarsh") == true));
            await h.Run($"ItemClickCommand Items[{explore.Items.ToList().FindIndex(i => i.Location?.Title.Contains("Fenmarsh") == true)}]");
            await h.WaitFor<LocationDetailsViewModel>();
            await h.Run("RecommendCommand");
            await h.WaitFor<GunsInviteViewModel>(vm => !vm.Loading && vm.SyndicateList?.Count == 1);
            await h.Run("DoOnSyndicateSelectedCommand SyndicateList[0]");
            await h.Run("SelectGunsCommand");
            await h.WaitFor<InvitationMessageViewModel>();
            // Going back from the message screen and forward again checks that the syndicate
            // choice survives the round trip.
            await h.Run("back");
            await h.WaitFor<GunsInviteViewModel>();
            // The recommend request fails from now until Route is cleared.
            var unreachable = Unreachable.Set("/recommend");
            await h.Run("SelectGunsCommand");
            await h.WaitFor<InvitationMessageViewModel>();

            // The failed send must print an alert and leave the message screen able to send again.
            Assert.Contains("[alert]", await h.Run("ConfirmMessageCommand"));
            // Clearing Route lets requests through while the wrapper stays registered.
            unreachable.Route = null;
            await h.Run("ConfirmMessageCommand");

            await h.WaitFor<ConfirmationScreenViewModel>();
            // The recommendation must have reached the syndicate's chat channel.
            Assert.NotEmpty((await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}/messages"))["messages"].AsArray());
        }

        // Job 32, error path: a contact the server refuses (the user's own address) stops the invites with an alert; confirm can be pressed again.
        [Fact]
        public async Task RefusedInviteCanBeConfirmedAgain()
        {
            using var h = await TestHost.StartAsync();
            var email = TestHost.NewEmail();
            // The only contact has the e-mail the user signs up with, so inviting it asks the
            // server to add the user to themselves.
            File.WriteAllText(Path.Combine(h.Folder, "contacts.json"), $"[{{\"name\":\"Me\",\"email\":\"{email}\"}}]");
            await h.SignUpAsync(email);
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => !vm.Loading);
            await h.Run("InviteNewGunCommand");
            await h.WaitFor<ContactsViewModel>(vm => vm.Items?.OfType<ContactsItemViewModel>().Count() == 1);
            await h.Run("ItemSelectCommand Items[1]");
            await h.Run("ConfirmCommand");
            await h.WaitFor<InvitationMessageViewModel>();

            Assert.Contains("[alert]", await h.Run("ConfirmMessageCommand"));
            // A second press alerts again, which shows confirm was not locked after the first
            // failure.
            Assert.Contains("[alert]", await h.Run("ConfirmMessageCommand"));
        }

        // Job 33, error path: a picked contact the server refuses to invite stops the syndicate with an alert; none is made, and confirm can be pressed again.
        [Fact]
        public async Task SyndicateWithRefusedContactIsNotCreated()
        {
            using var h = await TestHost.StartAsync();
            var email = TestHost.NewEmail();
            File.WriteAllText(Path.Combine(h.Folder, "contacts.json"), $"[{{\"name\":\"Me\",\"email\":\"{email}\"}}]");
            var me = await Api.Login(await h.SignUpAsync(email));
            await Api.Friends(me, await Api.Register("Bob"));
            await h.Run("tab 3");
            await h.WaitFor<GunsViewModel>(vm => vm.GunChats?.Count == 1);
            await h.Run("CreateNewSyndicateCommand");
            await h.WaitFor<CreateSyndicateViewModel>(vm => vm.Items?.Count == 1);
            await h.Run("ItemSelectCommand Items[0]");
            await h.Run("InviteNewGunCommand");
            await h.WaitFor<ContactsViewModel>(vm => vm.Items?.OfType<ContactsItemViewModel>().Count() == 1);
            await h.Run("ItemSelectCommand Items[1]");
            await h.Run("ConfirmCommand");
            // Two items are selected: the accepted friend and the contact.
            await h.WaitFor<CreateSyndicateViewModel>(vm => vm.SelectedItemsCount == 2);
            await h.Run("CreateSyndicateCommand");
            var message = await h.WaitFor<InvitationMessageViewModel>();

            Assert.Contains("[alert]", await h.Run("ConfirmMessageCommand"));
            // After the alert, the message screen stays current with confirm enabled, and no
            // syndicate has been made.
            Assert.True(message.CanClickOnConfirmButton);
            Assert.Same(message, h.Host.Presenter.CurrentViewModel);
            Assert.Empty((await Api.Call(me, HttpMethod.Get, "/syndicates"))["contents"].AsArray());
        }

        // Adding guns to a syndicate's chat (the screen's add mode): the picked gun joins the chat, and the screen closes.
        [Fact]
        public async Task AddGunsToSyndicateChatClosesWhenDone()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var cat = await Api.Register("Cat");
            await Api.Friends(me, cat);
            var url = await Api.Syndicate(me, await Api.Register("Bob"));
            await h.Run("tab 3");
            var chat = (await h.WaitFor<GunsViewModel>(vm => vm.SyndicateChats?.Count == 1)).SyndicateChats[0];
            // Navigating with the chat's channel and its guns puts the screen in add mode. The
            // navigation runs on the UI thread through Ui.Invoke.
            await h.Host.Ui.Invoke(() => TestHost.Resolve<MvvmCross.Core.Navigation.IMvxNavigationService>().Navigate<CreateSyndicateViewModel, CreateSyndicateViewModel.Parameters>(
                new CreateSyndicateViewModel.Parameters { GroupChannel = chat.Channel, GunsInSyndicate = chat.Syndicate.Guns }));
            // There is one candidate: the friend who is not yet in the syndicate.
            await h.WaitFor<CreateSyndicateViewModel>(vm => vm.Items?.Count == 1);
            await h.Run("ItemSelectCommand Items[0]");
            await h.Run("CreateSyndicateCommand");

            await h.WaitFor<ShootsContainerViewModel>(); // the screen's container activity is left empty, as on the phone
            Assert.Contains(cat.Id, (await Api.ChatGet(me, $"group_channels/{Uri.EscapeDataString(url)}"))["members"].AsArray().Select(m => (string)m["user_id"]));
        }

        /// <summary>The app's REST client, with requests to a route failing as with no network, for the services the app makes from now on.</summary>
        private sealed class Unreachable : RestClient.Standard.IRestClient
        {
            /// <summary>
            /// Captures the REST client registered when this wrapper is created, and passes
            /// non-matching calls through to it.
            /// </summary>
            private readonly RestClient.Standard.IRestClient _rest = TestHost.Resolve<RestClient.Standard.IRestClient>();

            /// <summary>
            /// Route is settable, so a test can stop the failures without registering again.
            /// </summary>
            public string Route { get; set; }

            /// <summary>
            /// Registering as the singleton means only services resolved after this call get the
            /// wrapper.
            /// </summary>
            public static Unreachable Set(string route)
            {
                var client = new Unreachable { Route = route };
                MvvmCross.Platform.Mvx.RegisterSingleton<RestClient.Standard.IRestClient>(client);
                return client;
            }

            /// <summary>
            /// A request fails when Route is set and the resource ends with it; for example,
            /// "/syndicates" matches any resource ending in "/syndicates". The failure is a task
            /// that fails with RestClientException, and otherwise the real call is made through the
            /// delegate.
            /// </summary>
            private Task<T> Send<T>(string resource, Func<Task<T>> send) => Route != null && resource?.EndsWith(Route) == true
                ? Task.FromException<T>(new RestClient.Standard.RestClientException("No network", default, null))
                : send();

            /// <summary>
            /// Each interface method hands its call to Send as a delegate, so the wrapped client is
            /// never called for a failing route.
            /// </summary>
            public Task<HttpResponseMessage> GetAsync(string baseUrl, string resource, Func<RestClient.Standard.Http.RequestParameters, RestClient.Standard.Http.RequestParameters> configure) => Send(resource, () => _rest.GetAsync(baseUrl, resource, configure));

            public Task<T> GetAsync<T>(string baseUrl, string resource) => Send(resource, () => _rest.GetAsync<T>(baseUrl, resource));

            public Task<HttpResponseMessage> PostAsync(string baseUrl, string resource, object body, Func<RestClient.Standard.Http.RequestParameters, RestClient.Standard.Http.RequestParameters> configure = null) => Send(resource, () => _rest.PostAsync(baseUrl, resource, body, configure));

            public Task<HttpResponseMessage> PutAsync(string baseUrl, string resource, object body, Func<RestClient.Standard.Http.RequestParameters, RestClient.Standard.Http.RequestParameters> configure) => Send(resource, () => _rest.PutAsync(baseUrl, resource, body, configure));

            public Task<HttpResponseMessage> DeleteAsync(string baseUrl, string resource, Func<RestClient.Standard.Http.RequestParameters, RestClient.Standard.Http.RequestParameters> configure) => Send(resource, () => _rest.DeleteAsync(baseUrl, resource, configure));

            public Task<string> DownloadFileAsync(string baseUrl, string resource, Func<RestClient.Standard.Http.DownloadParameters, RestClient.Standard.Http.DownloadParameters> configure) => Send(resource, () => _rest.DownloadFileAsync(baseUrl, resource, configure));
        }
    }
}
