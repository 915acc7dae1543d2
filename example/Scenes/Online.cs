/*
 * Builds the online board scene "mainGameOnline" and the lobby scene that leads to it. The board
 * mirrors the offline one but uses the Multiplayer controller, animator, distributor and card
 * components. It adds an XpController and a NativeStorageManager whose coin and XP texts sit in
 * the top bar. It also adds panels for inactivity, the next-round count-down and a return to the
 * menu. The seats become children of the table, and each seat's last-played-card image sits in one
 * shared last-hand panel. The lobby is a flat canvas of status texts and find, cancel, retry,
 * reload and back controls wired to OnlineMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Scene "mainGameOnline": the online board, loaded by the lobby once a room is made.
        static void MainGameOnline()
        {
            // storage is created first and kept, because the game receives it below and the top
            // bar puts its coin and XP texts on screen.
            NativeStorageManager storage = Make.Object<NativeStorageManager>("NativeStorageManager");

            // GameUIController first: its Start readies the message queue the others use.
            GameObject controller = Make.Object("OnlineGameController");
            GameUIController ui = controller.AddComponent<GameUIController>();
            MultiplayerGameController game = controller.AddComponent<MultiplayerGameController>();
            MultiplayerAnimateCards animate = controller.AddComponent<MultiplayerAnimateCards>();
            MultiplayerCardDistributor distributor = controller.AddComponent<MultiplayerCardDistributor>();
            controller.AddComponent<CardShuffler>();
            // xp is kept so the game can hold it directly and so it can share the content panel
            // and receive its XP label prefab.
            XpController xp = controller.AddComponent<XpController>();
            controller.AddComponent<AudioSource>();
            // storage reaches the game through Set under the name "nativeManager", while
            // xpController is assigned directly.
            Set(game, "nativeManager", storage);
            game.xpController = xp;
            // opponentImage is only set on the online board.
            game.opponentImage = Make.Sprite("opponent");
            game.enabledButtonImage = Make.Sprite("button");
            game.diabledButtonImage = Make.Sprite("button disabled");
            game.cleanBoardSound = Sound("clean board");
            game.showTrumpSound = Sound("show trump");
            game.winningApplause = Sound("applause");
            game.loseSound = Sound("lose");
            game.teamMarriageSound = Sound("team marriage");
            game.oppoMarriageSound = Sound("opponent marriage");
            game.seventhCardSound = Sound("seventh card");
            animate.dealCardSound = Sound("deal");

            // As offline, Deck fills ui.cardImage in step with the prefabs, here each carrying
            // MultiplayerCardController; index i is card id i+1.
            game.cardPrefabs = Deck<MultiplayerCardController>(ui);
            animate.dummyCard = Make.Prefab(Make.Object("Card1"));
            // Only the trump effect is given; the online board sets no win effect or win position.
            game.particleEffect = Make.Prefab(Make.Object("Trump Effect"));

            // The table: the seats (whose children are only their cards), the deck and the played cards.
            Transform table = Make.Object("Table").transform;
            game.deckOfCards = Make.Object("Deck", table);
            game.playedCardsParent = Make.Object("Played Cards", table).transform;
            animate.midBoardRight = Make.Object("Mid Right", table).transform;
            animate.midBoardUp = Make.Object("Mid Up", table).transform;
            animate.midBoardLeft = Make.Object("Mid Left", table).transform;
            game.effectPosition = Make.Object("Effect Position", table).transform;

            Transform canvas = Make.Object("Canvas").transform;
            Transform content = Make.Object("Content", canvas).transform;
            ui.contentPanel = content;
            // ui and xp share one content panel.
            xp.contentPanel = content;
            InformerPanel(ui);
            // The XP label is built with no parent, given a child Text, then turned into the
            // prefab xp.xpPrefab.
            GameObject xpLabel = Make.Object("XP Label");
            Make.Text("XP Text", xpLabel.transform);
            xp.xpPrefab = Make.Prefab(xpLabel);

            // The top bar.
            ui.PlayerImage = Make.Image("Player Picture", canvas);
            storage.silverCoinText = Make.Text("Silver Coin", canvas);
            storage.xpText = Make.Text("XP", canvas);
            game.gameDurationText = Make.Text("Game Duration", canvas);
            // The control button is left active here, unlike on the offline board, which hides it
            // at start.
            game.debugText = Make.Text("Debug Text", canvas);
            game.controlButton = Make.Button("Control Button", canvas).gameObject;
            game.controlButtonText = Make.Text("Text", game.controlButton.transform);

            // Passing an empty string starts both teams' point texts blank.
            UIAnimationController slider = ScoreBoard(ui, canvas, "");

            // The seats: Down is the user, the other three play by the code's AI here.
            MultiplayerPlayerController[] seats = new MultiplayerPlayerController[4];
            string[] sides = { "DOWN", "RIGHT", "UP", "LEFT" };
            // The last-hand panel is made before the seat loop so each seat can put its
            // last-played-card image inside it, in DOWN, RIGHT, UP, LEFT order.
            Transform lastHand = Make.Object("Last Hand Panel", canvas).transform;
            for (int i = 0; i < 4; i++)
            {
                // Seats are made as children of the table and named, for example, "PlayerDOWN"; no
                // tag or playerID is given to them here.
                seats[i] = Make.Object<MultiplayerPlayerController>("Player" + sides[i], table);
                MultiplayerPlayerController seat = seats[i];
                // All four seats share the same distributor, game, ui and slider instances, as on
                // the offline board.
                Set(seat, "distributor", distributor);
                Set(seat, "MGC", game);
                Set(seat, "GUIC", ui);
                Set(seat, "UIAC", slider);
                seat.isBot = i != 0;
                // Keeps the first letter and lower-cases the rest, so "RIGHT" becomes "Right".
                // That gives UI names such as "Right Seat" and "Right Timer Fill".
                string side = sides[i].Substring(0, 1) + sides[i].Substring(1).ToLower();
                Transform seatUI = Make.Object(side + " Seat", canvas).transform;
                seat.myStatus = Make.Object(side + " Status", seatUI);
                seat.myStatusText = Make.Text(side + " Status Text", seat.myStatus.transform, i == 0 ? "Your turn" : "");
                seat.myStatus.SetActive(false);
                // Each seat's timer fill image sits inside its own timer object, which starts
                // hidden.
                seat.timerImageObject = Make.Object(side + " Timer", seatUI);
                seat.timerImage = Make.Image(side + " Timer Fill", seat.timerImageObject.transform, "timer");
                seat.timerImageObject.SetActive(false);
                seat.doubleImage = Make.Image(side + " Double", seatUI, "double").gameObject;
                seat.doubleImage.SetActive(false);
                seat.reDoubleImage = Make.Image(side + " Redouble", seatUI, "redouble").gameObject;
                seat.reDoubleImage.SetActive(false);
                seat.lastPlayedCard = Make.Image("Last " + side, lastHand);
                // Only odd indices qualify, so RIGHT (1) and LEFT (3) get a name and a picture;
                // DOWN and UP get neither. The name text is the side in capitals, such as "RIGHT".
                if (i % 2 == 1)
                {
                    seat.myName = Make.Text(side + " Name", seatUI, side.ToUpper());
                    seat.myImage = Make.Image(side + " Picture", seatUI);
                }
            }
            // Only the user's seat gets an audio source, the turn alert and a hand light; the
            // light starts hidden.
            seats[0].gameObject.AddComponent<AudioSource>();
            seats[0].turnAlertSound = Sound("turn alert");
            seats[0].activeHandLight = Make.Object("Down Hand Light", canvas);
            seats[0].activeHandLight.SetActive(false);
            // The game holds the seat controllers themselves, while the animator holds their
            // GameObjects, both in the same seat order.
            game.playerDown = seats[0];
            game.playerRight = seats[1];
            game.playerUp = seats[2];
            game.playerLeft = seats[3];
            animate.pDown = seats[0].gameObject;
            animate.pRight = seats[1].gameObject;
            animate.pUp = seats[2].gameObject;
            animate.pLeft = seats[3].gameObject;
            // The last-hand panel gets its status text and close button after the loop has filled
            // in the seat images, and only then is hidden. The button that opens it stays visible.
            game.showLastHandPanel = lastHand.gameObject;
            game.lastHandStatus = Make.Text("Last Hand Status", lastHand);
            Make.Button("Close Last Hand", lastHand, game.HideLastHand);
            lastHand.gameObject.SetActive(false);
            game.lastHandButton = Make.Button("Last Hand", canvas, game.ShowLastHand).gameObject;

            // Trump: the button that asks to see it, and the face-down trump by suit (C, D, H, S).
            game.triumphButton = Make.Button("Show Trump", canvas, game.ShowTriumphCard).gameObject;
            game.triumphDummyCards = new List<GameObject>();
            foreach (char suit in CardVariables.indexMap)
            {
                game.triumphDummyCards.Add(Make.Image("Trump " + suit, canvas, "trump " + suit).gameObject);
                // Count - 1 is the image just added on this pass.
                game.triumphDummyCards[game.triumphDummyCards.Count - 1].SetActive(false);
            }

            // The call board: buttons "16".."28", call/stay/raise/confirm, pass and the slider.
            game.callBoard = Make.Object("Call Board", canvas);
            Transform calls = game.callBoard.transform;
            game.callStatusText = Make.Text("Call Status", calls);
            game.callBoardButtons = new List<Button>();
            // There are 13 buttons, "16" to "28", and each listener captures its own b.
            for (int call = 16; call <= 28; call++)
            {
                Button b = Make.Button(call.ToString(), calls);
                b.onClick.AddListener(() => game.SetUserCall(b));
                game.callBoardButtons.Add(b);
            }
            game.callButtonObject = Make.Button("Call", calls, game.PressCallButton).gameObject;
            game.callButtonText = Make.Text("Call Text", game.callButtonObject.transform);
            game.stayButtonObject = Make.Button("Stay", calls, game.PressCallButton).gameObject;
            game.stayButtonText = Make.Text("Stay Text", game.stayButtonObject.transform);
            game.raiseButtonObject = Make.Button("Raise", calls, game.PressRaiseButton).gameObject;
            game.confirmButtonObject = Make.Button("Confirm", calls, game.PressConfirmButton).gameObject;
            game.confirmButtonText = Make.Text("Confirm Text", game.confirmButtonObject.transform);
            Make.Button("Pass", calls, game.PressPassButton);
            // No start value is set on the online slider. Only moves made after the listener is
            // attached write game.userCall.
            game.callSlider = Make.Object<Slider>("Call Slider", calls);
            game.callSlider.minValue = 16;
            game.callSlider.maxValue = 28;
            game.callSlider.wholeNumbers = true;
            game.callSlider.onValueChanged.AddListener(v => game.userCall = v);
            game.sliderObject = game.callSlider.gameObject;
            game.callBarText = Make.Text("Call Bar", game.sliderObject.transform);
            game.callBoard.SetActive(false);

            // The selector gets one button per indexMap char plus Seventh Card, and starts hidden.
            game.triumphSelector = Make.Object("Trump Selector", canvas);
            foreach (char suit in CardVariables.indexMap)
            {
                Button b = Make.Button(suit.ToString(), game.triumphSelector.transform);
                b.onClick.AddListener(() => game.SetTriumph(b));
            }
            Make.Button("Seventh Card", game.triumphSelector.transform, game.SetSeventhCardTriumph);
            game.triumphSelector.SetActive(false);

            // The panels that ask (child 0 is the board UIAnimationController scales in).
            game.setDoublePrefab = Ask("Double Panel", canvas);
            // As offline, each question goes inside the "Board" child that Ask made; the panels
            // start hidden.
            Transform board = game.setDoublePrefab.transform.GetChild(0);
            game.showWhoWonTheCall = Make.Text("Double Question", board);
            Make.Button("Double", board, game.SetUserDouble);
            Make.Button("No Double", board, game.HideDoublePanel);
            game.setReDoublePrefab = Ask("Redouble Panel", canvas);
            board = game.setReDoublePrefab.transform.GetChild(0);
            game.showWhoGaveDouble = Make.Text("Redouble Question", board);
            Make.Button("Redouble", board, game.SetUserReDouble);
            Make.Button("No Redouble", board, game.HideReDoublePanel);
            game.singlePlayPrefab = Ask("Single Hand Panel", canvas);
            board = game.singlePlayPrefab.transform.GetChild(0);
            Make.Text("Single Hand Question", board, "Do you want to play single hand?");
            // Yes and No both pass their own button to SinglePlayConfirmation.
            Button yes = Make.Button("Yes", board);
            yes.onClick.AddListener(() => game.SinglePlayConfirmation(yes));
            Button no = Make.Button("No", board);
            no.onClick.AddListener(() => game.SinglePlayConfirmation(no));

            game.seventhTriumphPanel = Make.Object("Seventh Trump Panel", canvas);
            game.seventhTriumph = Make.Image("Seventh Trump", game.seventhTriumphPanel.transform);
            Make.Button("Seventh Trump OK", game.seventhTriumphPanel.transform, game.Hide7thTriumphPanel);
            game.seventhTriumphPanel.SetActive(false);
            // No button is built on the seventh-invalid or invalid-deal panels on this board; both
            // start hidden.
            game.seventhInvalidityPanel = Make.Object("Seventh Trump Invalid Panel", canvas);
            game.seventhInvalidTriumph = Make.Image("Seventh Invalid Trump", game.seventhInvalidityPanel.transform);
            game.seventhTriumphInvalidityMsg = Make.Text("Seventh Invalid Message", game.seventhInvalidityPanel.transform);
            game.seventhInvalidityPanel.SetActive(false);
            game.showGameValidity = Make.Object("Invalid Deal Panel", canvas);
            game.invalidityText = Make.Text("Invalid Deal Message", game.showGameValidity.transform);
            game.showGameValidity.SetActive(false);

            // Results, the count-down to the next round, the game's end and the way back.
            game.roundResult = Make.Object("Round Result", canvas);
            game.roundResultText = Make.Text("Round Result Text", game.roundResult.transform);
            game.roundResult.SetActive(false);
            game.newRoundStartingGO = Make.Text("New Round Starting", canvas).gameObject;
            game.newRoundStartingGO.SetActive(false);
            // The back button and the won and lost panels all call GoToMainMenu, and all start
            // hidden.
            game.backToMainMenuButton = Make.Button("Back To Main Menu", canvas, game.GoToMainMenu).gameObject;
            game.backToMainMenuButton.SetActive(false);
            game.gameWonPanel = Make.Object("Game Won Panel", canvas);
            Make.Text("Game Won Text", game.gameWonPanel.transform, "You won the game!");
            Make.Button("Won Main Menu", game.gameWonPanel.transform, game.GoToMainMenu);
            game.gameWonPanel.SetActive(false);
            game.gameLostPanel = Make.Object("Game Lost Panel", canvas);
            Make.Text("Game Lost Text", game.gameLostPanel.transform, "You lost the game.");
            Make.Button("Lost Main Menu", game.gameLostPanel.transform, game.GoToMainMenu);
            game.gameLostPanel.SetActive(false);

            // The inactivity panel holds two texts and starts hidden.
            game.inactivityPanel = Make.Object("Inactivity Panel", canvas);
            game.inactiveText = Make.Text("Inactive Text", game.inactivityPanel.transform);
            game.inactivityTime = Make.Text("Inactivity Time", game.inactivityPanel.transform);
            game.inactivityPanel.SetActive(false);

            // Escape's quit panel, and the settings panel with its own quit question.
            ui.quitGamePanel = Make.Object("Quit Panel", canvas);
            Make.Button("Quit Game", ui.quitGamePanel.transform, ui.GameExit);
            Make.Button("Keep Playing", ui.quitGamePanel.transform, ui.HideQuitPanel);
            ui.quitGamePanel.SetActive(false);
            MainGameSettings settings = Make.Object<MainGameSettings>("MainGameSettings");
            // The settings audio source gets no clip on this board.
            settings.gameObject.AddComponent<AudioSource>();
            settings.contentPanel = content;
            // The same builder as offline makes this prefab, with both the offline and online quit
            // questions inside it.
            settings.panel = BoardSettingsPanel();
            Make.Button("Settings", canvas, settings.ClickPanel);
        }

        // The lobby: connects, then finds an opponent (or plays alone) and loads "mainGameOnline".
        static void OnlineMenuScene()
        {
            // OnlineMenu receives two button sprites, one for the normal look and one for the
            // clicked look.
            OnlineMenu menu = Make.Object<OnlineMenu>("OnlineMenu");
            menu.buttonNormal = Make.Sprite("button");
            menu.buttonClicked = Make.Sprite("button clicked");

            Transform canvas = Make.Object("Canvas").transform;
            // The status text starts as "Connecting...".
            menu.connectionStatus = Make.Text("Connection Status", canvas, "Connecting...");
            menu.findOpponentObject = Make.Object("Find Opponent Panel", canvas);
            Transform find = menu.findOpponentObject.transform;
            // The find panel holds the Find Opponent button and the entry-cost text; the
            // not-enough-coins text starts hidden.
            menu.findOpponentButtonGO = Make.Button("Find Opponent", find, menu.FindOpponent).gameObject;
            menu.requiredCoinGO = Make.Text("Required Coins", find, "Entry: 50 silver coins").gameObject;
            menu.invalidCoinsGO = Make.Text("Invalid Coins", find, "You need at least 50 silver coins.").gameObject;
            menu.invalidCoinsGO.SetActive(false);
            menu.expectedText = Make.Text("Expected", canvas, "Expected time");
            menu.expectedTimeText = Make.Text("Expected Time", canvas);
            // The cancel, retry and reload panels each carry one button wired to OnlineMenu. None
            // of them is deactivated here.
            menu.cancelObject = Make.Object("Cancel Panel", canvas);
            menu.cancelButtonGO = Make.Button("Cancel", menu.cancelObject.transform, menu.CancelClicked).gameObject;
            menu.retryObject = Make.Object("Retry Panel", canvas);
            menu.retryButtonGO = Make.Button("Retry", menu.retryObject.transform, menu.RetryToFind).gameObject;
            menu.reloadObject = Make.Object("Reload Panel", canvas);
            Make.Button("Reload", menu.reloadObject.transform, menu.ReloadScene);
            // Go Back sits directly on the canvas and calls menu.GoBack.
            Make.Button("Go Back", canvas, menu.GoBack);
        }
    }
}
