/*
 * Builds the home scene in code. It first creates the scene-wide helpers, then a canvas holding a
 * top bar of user data, the menu of board buttons, lock buttons, free-coin collection, a room list
 * and a flipping info board. A handful of Text labels made in the top bar are handed to several
 * components (ShowUserData, NativeStorageManager, MainGameEnter, CollectFreeCoin), so they all
 * write to the same on-screen labels. Every button is wired to a component created earlier in the
 * method, so creation order matters: a listener can only point at an object that already exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Build index 1: the home scene.
        static void UserHome()
        {
            // Kept in a local because the top-bar labels (145 to 147), FBUtility and MainGameEnter
            // are all pointed at this one instance.
            NativeStorageManager storage = Make.Object<NativeStorageManager>("NativeStorageManager");
            Make.Object<InternetChecker>("InternetChecker");
            Make.Object<ExitController>("ExitController");
            JsonHandling json = Make.Object<JsonHandling>("JsonHandling");
            json.url = Api + "rooms.json";

            Transform canvas = Make.Object("Canvas").transform;
            // Content is the parent handed as contentPanel to the message controller, the panel
            // controller and the five-star panel, so their panels share one place in the canvas.
            Transform content = Make.Object("Content", canvas).transform;

            // The top bar: the user's data.
            Transform bar = Make.Object("Top Bar", canvas).transform;
            GameObject user = Make.Object("User Data", bar);
            ShowUserData data = user.AddComponent<ShowUserData>();
            EmailUtility email = user.AddComponent<EmailUtility>();
            FBUtility fb = user.AddComponent<FBUtility>();
            GoogleUtility google = user.AddComponent<GoogleUtility>();
            // These strings are only the labels' starting texts: Guest, 0 coins, level 1, 0 spins.
            data.userName = Make.Text("User Name", bar, "Guest");
            data.goldCoinText = Make.Text("Gold Coin", bar, "0");
            data.silverCoinText = Make.Text("Silver Coin", bar, "0");
            data.level = Make.Text("Level", bar, "1");
            data.XpText = Make.Text("XP", bar);
            data.spin = Make.Text("Spin", bar, "0");
            data.loader = Make.Image("XP Bar", bar);
            // The storage manager receives the very Text objects ShowUserData got, not copies.
            // data.silverCoinText also goes to MainGameEnter (190) and CollectFreeCoin (223), so
            // four components write that one label.
            storage.silverCoinText = data.silverCoinText;
            storage.xpText = data.XpText;
            storage.levelText = data.level;
            // Connect Profile and User Profile form a pair: profile starts hidden, and the e-mail,
            // Google and Facebook utilities all receive the same two objects (Facebook names its
            // field userProfile, the others userInfo).
            GameObject connect = Make.Object("Connect Profile", bar);
            GameObject profile = Make.Object("User Profile", bar);
            profile.SetActive(false);
            Image picture = Make.Image("User Picture", profile.transform);
            email.connectProfile = connect;
            email.userInfo = profile;
            google.connectProfile = connect;
            google.userInfo = profile;
            google.uimage = picture;
            fb.connectProfile = connect;
            fb.userProfile = profile;
            fb.storageManager = storage;
            fb.url = Api + "registerFacebook.php";
            fb.loginUrl = Api + "loginFacebook.php";
            // FBUtility's userName and userImage are non-public, so they go through Set. The
            // string must match the field name exactly, or GetField returns null and SetValue
            // throws NullReferenceException.
            Set(fb, "userName", data.userName);
            Set(fb, "userImage", picture);
            Make.Button("Sign Out", profile.transform, fb.SignOut);

            // Created before MessagePanel is called, because MessagePanel(messages) binds the
            // panel's Load Game and New Game buttons to this controller. The login scene passes
            // null, leaving them unbound.
            MessagePanelTextController messages = Make.Object<MessagePanelTextController>("Message Panel Controller");
            messages.contentPanel = content;
            messages.msgPanel = MessagePanel(messages);
            messages.maitainaceImage = Make.Sprite("maintenance");
            messages.silverCoinImage = Make.Sprite("silver coin");
            messages.goldCoinImage = Make.Sprite("gold coin");
            messages.noCoinImage = Make.Sprite("no coin");
            messages.errorImage = Make.Sprite("error");
            messages.saveImage = Make.Sprite("saved game");
            // In this method messages.PanelButtonClick receives 0, 1, 2, 3, 5, 6, 7, 8, 9 and 10,
            // never 4. Some buttons share an index: Multiplayer Board and Pro Lock both pass 0, FB
            // Lock and Email Lock both pass 3. What each number shows is decided inside
            // MessagePanelTextController.
            Make.Button("Google Sign In", connect.transform, () => messages.PanelButtonClick(10));
            // This CancelController sits on the connect object itself and receives connect as the
            // argument of CancelDialoguePop. Its panel field is left unset, unlike the ones Panel
            // makes.
            CancelController pop = connect.AddComponent<CancelController>();
            Make.Button("Close Connect", connect.transform, () => pop.CancelDialoguePop(connect));

            PanelUp panels = Make.Object<PanelUp>("Panel Control");
            panels.gameObject.AddComponent<AudioSource>();
            panels.contentPanel = content;
            panels.settingsPanel = SettingsPanel();
            // Panel returns a plain object, so these two are wrapped in Make.Prefab here.
            // SettingsPanel, UserInfoPanel and RegistrationPanel call Make.Prefab themselves.
            panels.spinnerPanel = Make.Prefab(Panel("Spinner Panel"));
            panels.shopPanel = Make.Prefab(Panel("Shop Panel"));
            panels.userInfoPanel = UserInfoPanel();
            panels.userRegPanel = RegistrationPanel();

            MainGameEnter enter = Make.Object<MainGameEnter>("GameValidityChecker");
            // MainGameEnter's nativeManager is non-public, so it is set by reflection like the
            // Facebook fields.
            Set(enter, "nativeManager", storage);
            enter.silverCoin = data.silverCoinText;

            // The boards of the menu.
            Transform menu = Make.Object("Menu", canvas).transform;
            enter.newLabel = Make.Image("New Label", menu, "new").gameObject;
            Make.Button("Practice Board", menu, () => messages.PanelButtonClick(7));
            Make.Button("Pro Board", menu, enter.HundredProBoardEnterValidityCheck);
            SceneLoader loader = Make.Object<SceneLoader>("SceneLoader", menu);
            // The scene is loaded by name. "Online Menu" is registered at build index 4 in
            // Scenes.Register, so renaming either side breaks this button.
            Make.Button("Online Board", menu, () => loader.LoadScene("Online Menu"));
            Make.Button("Multiplayer Board", menu, () => messages.PanelButtonClick(0));
            Make.Button("Legendary Board", menu, () => messages.PanelButtonClick(1));
            Make.Button("Challenge Friend", menu, () => messages.PanelButtonClick(2));
            Make.Button("Leaderboard", menu, () => messages.PanelButtonClick(6));
            Make.Button("Gold Board", menu, () => messages.PanelButtonClick(5));
            SceneChange change = Make.Object<SceneChange>("SceneChange", menu);
            Make.Button("Call Board", menu, change.OnClickStartGame);
            // The menu passes 0 to 4 to panels.PanelButtonClick. Which index opens which of the
            // five panels set above is decided inside PanelUp.
            Make.Button("Settings", menu, () => panels.PanelButtonClick(0));
            Make.Button("Spinner", menu, () => panels.PanelButtonClick(1));
            Make.Button("Shop", menu, () => panels.PanelButtonClick(2));
            Make.Button("User Info", menu, () => panels.PanelButtonClick(3));
            Make.Button("Register", menu, () => panels.PanelButtonClick(4));

            // Locks over what a guest can't use.
            LockController locks = Make.Object<LockController>("LockController", menu);
            // Each lock is itself a button that opens a message. Only its GameObject is stored,
            // for LockController to work with.
            locks.spinnerLock = Make.Button("Spinner Lock", menu, () => messages.PanelButtonClick(8)).gameObject;
            locks.collectCoinLock = Make.Button("Coin Lock", menu, () => messages.PanelButtonClick(9)).gameObject;
            locks.proLock = Make.Button("Pro Lock", menu, () => messages.PanelButtonClick(0)).gameObject;
            locks.fbLock = Make.Button("FB Lock", menu, () => messages.PanelButtonClick(3)).gameObject;
            locks.emailLock = Make.Button("Email Lock", menu, () => messages.PanelButtonClick(3)).gameObject;

            // Hourly free coins.
            CollectFreeCoin coins = Make.Object<CollectFreeCoin>("CollectFreeCoin", menu);
            coins.gameObject.AddComponent<AudioSource>();
            coins.silverCoinText = data.silverCoinText;
            coins.coinBar = Make.Image("Coin Bar", menu, "bar");
            coins.collectCoinBtn = Make.Button("Collect Coin", menu, coins.CollectCoinBtn).gameObject;
            coins.timeShowImage = Make.Object("Time Show", menu);
            coins.timeText = Make.Text("Time", coins.timeShowImage.transform);
            coins.animPoint = Make.Object("Coin Anim Point", menu).transform;
            coins.effectPos = Make.Object("Effect Position", menu).transform;
            // Made with no parent and then turned into a prefab, so it sits outside the canvas and
            // only the stored reference reaches it.
            coins.silverCoinAnim = Make.Prefab(Make.Image("Silver Coin Anim", null, "silver coin").gameObject);
            coins.collectCoinEffect = Make.Prefab(Make.Object("Collect Coin Effect"));

            FiveStarPanel fiveStar = Make.Object<FiveStarPanel>("FiveStarPanel", menu);
            fiveStar.contentPanel = content;
            fiveStar.fiveStar = Make.Prefab(Panel("Five Star Panel"));

            FBShareAndInvite share = Make.Object<FBShareAndInvite>("FBShareAndInvite", menu);
            share.connectBtn = Make.Button("Connect Facebook", menu).gameObject;
            share.shareBtn = Make.Button("Share", menu, share.ShareGameResultWithFriends).gameObject;
            share.inviteBtn = Make.Button("Invite", menu, share.InviteFriends).gameObject;
            Make.Button("Share Prize", menu, share.SharePrizeWithFriends);
            // This must come after both panels.userInfoPanel (185) and share (237). UserInfoPanel
            // creates Invite Friends with no listener argument, and this line reaches into that
            // prefab's ProfileData to add share.InviteFriends.
            panels.userInfoPanel.GetComponent<ProfileData>().inviteBtn.GetComponent<Button>().onClick.AddListener(share.InviteFriends);

            AnimatingObject hover = Make.Object<AnimatingObject>("AnimatingObject", menu);
            hover.go = Make.Button("Play Now", menu, hover.AnimateButton).gameObject;

            // The room boards, and the info board that flips.
            ScrollRoomList rooms = Make.Object<ScrollRoomList>("ScrollRoomList", canvas);
            rooms.contentPanel = Make.Object("Rooms", canvas).transform;
            rooms.cancelInfo = Make.Object("Cancel Info", canvas);
            rooms.gameRoom = RoomBoard();
            // rooms.gameRoom is the board prefab and itemList the data for two rooms. In each, the
            // entry fee is half the prize: 50 of 100 on the silver board, 500 of 1000 on the gold
            // board.
            rooms.itemList = new List<RoomItems>
            {
                new RoomItems { prizeMoney = "100", entryFee = "50", gameTime = "20 min", playersOnline = "4", roomBoard = Make.Sprite("silver board") },
                new RoomItems { prizeMoney = "1000", entryFee = "500", gameTime = "20 min", playersOnline = "4", roomBoard = Make.Sprite("gold board") },
            };
            FlipTheBoard flip = Make.Object<FlipTheBoard>("FlipTheBoard", canvas);
            flip.gameObject.AddComponent<AudioSource>();
            flip.obj = Make.Image("Info Board", canvas, "board").gameObject;
            flip.tChild = Make.Text("Board Text", flip.obj.transform, "Practice Board").gameObject;
            flip.infoObject = Make.Text("Board Info", flip.obj.transform, "Play 29 against three bots.").gameObject;
            // Board Info and Cancel Flip start hidden, so at first the board shows only its title
            // and the Info button.
            flip.infoObject.SetActive(false);
            flip.infoBtn = Make.Button("Info", canvas, flip.Flip).gameObject;
            flip.cancelBtn = Make.Button("Cancel Flip", canvas, flip.CancelFlip).gameObject;
            flip.cancelBtn.SetActive(false);
            flip.cancelPos = Make.Object("Cancel Position", canvas).transform;
            flip.infoBtnImage = Make.Sprite("info board");
        }

        // A panel (made a prefab by its caller) that slides up and is closed by its Close button.
        static GameObject Panel(string name)
        {
            GameObject root = Make.Object(name, null, "GamePanel");
            root.AddComponent<AudioSource>();
            CancelController cancel = root.AddComponent<CancelController>();
            cancel.panel = root;
            // Panels close through CancelButton, while the message panel's Got It and Cancel
            // buttons use CancelMessage.
            Make.Button("Close", root.transform, cancel.CancelButton);
            return root;
        }

        static GameObject SettingsPanel()
        {
            GameObject root = Panel("Settings Panel");
            AudioController audio = root.AddComponent<AudioController>();
            audio.onButton = Make.Button("Sound On", root.transform, audio.UnmuteAudio).gameObject;
            audio.offButton = Make.Button("Sound Off", root.transform, audio.MuteAudio).gameObject;
            audio.vibration = Make.Object<Toggle>("Vibration", root.transform);
            // set_vibrationFlag is the setter method of a vibrationFlag property, so the toggle's
            // bool is passed straight into that property. If AudioController has no such method,
            // CreateDelegate throws ArgumentException while the scene is being built.
            audio.vibration.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), audio, "set_vibrationFlag"));
            audio.turnAlert = Make.Object<Toggle>("Turn Alert", root.transform);
            audio.turnAlert.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), audio, "set_turnSoundFlag"));
            return Make.Prefab(root);
        }

        static GameObject UserInfoPanel()
        {
            GameObject root = Panel("User Info Panel");
            ProfileData profile = root.AddComponent<ProfileData>();
            Transform t = root.transform;
            profile.userImage = Make.Image("Picture", t);
            profile.userName = Make.Text("Name", t);
            profile.goldCoin = Make.Text("Gold", t);
            profile.silverCoin = Make.Text("Silver", t);
            profile.level = Make.Text("Level", t);
            profile.xp = Make.Text("XP", t);
            profile.boardGcWon = Make.Text("Gold Won", t);
            profile.wonGcPercentage = Make.Text("Gold Percentage", t);
            profile.biggestGcWon = Make.Text("Gold Biggest", t);
            profile.boardScWon = Make.Text("Silver Won", t);
            profile.wonScPercentage = Make.Text("Silver Percentage", t);
            profile.biggestScWon = Make.Text("Silver Biggest", t);
            // Invite Friends and Log In get no listener here. Invite Friends receives one in
            // UserHome (242); Log In gets none in this file.
            profile.inviteBtn = Make.Button("Invite Friends", t).gameObject;
            profile.loginBtn = Make.Button("Log In", t).gameObject;
            return Make.Prefab(root);
        }

        // The registration panel: User Home's way to an e-mail account.
        static GameObject RegistrationPanel()
        {
            GameObject root = Panel("Registration Panel");
            Login login;
            Database database;
            // AccountForms adds Login, Database and EmailValidation to the panel root and wires
            // its own buttons, so the out values are not needed here.
            AccountForms(root.transform, out login, out database);
            return Make.Prefab(root);
        }

        static GameObject RoomBoard()
        {
            GameObject root = Make.Object("Room Board");
            CardRoom room = root.AddComponent<CardRoom>();
            // The Button and Image sit on the root, so the whole board is one clickable image,
            // with Lock as a child.
            room.room = root.AddComponent<Button>();
            room.roomImage = root.AddComponent<Image>();
            room.prizeLabel = Make.Text("Prize", root.transform);
            room.entryFeeLabel = Make.Text("Entry Fee", root.transform);
            room.timeLabel = Make.Text("Time", root.transform);
            room.playerLabel = Make.Text("Players", root.transform);
            room.lockPanel = Make.Object("Lock", root.transform);
            return Make.Prefab(root);
        }
    }
}
