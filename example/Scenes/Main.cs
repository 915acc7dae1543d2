/*
 * Builds the offline "main" scene by wiring components together in code. One controller object
 * carries the UI controller, the game controller, the shuffler, the distributor, the card animator
 * and an audio source. Transforms under "Table" mark where the deck, played cards and effects go.
 * The canvas gets the score board, four seats, the call board, the trump selector, the question
 * panels, the result panels and the settings. The seat order DOWN, RIGHT, UP, LEFT fixes player
 * ids 1 to 4 and the animator's seat references. Most panels are built and then deactivated, so
 * the scene opens on the base board.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Scene "main": the offline practice board, the user (seat Down) and three bots.
        static void Main()
        {
            // GameUIController first: GameController.Start queues a message its Start readies.
            GameObject controller = Make.Object("GameController");
            GameUIController ui = controller.AddComponent<GameUIController>();
            GameController game = controller.AddComponent<GameController>();
            // CardShuffler gets no fields set here; it only has to be on the same object as the
            // other controllers.
            controller.AddComponent<CardShuffler>();
            CardDistributor distributor = controller.AddComponent<CardDistributor>();
            AnimateCards animate = controller.AddComponent<AnimateCards>();
            controller.AddComponent<AudioSource>();
            game.enabledButtonImage = Make.Sprite("button");
            game.diabledButtonImage = Make.Sprite("button disabled");
            // Each Sound call makes a new AudioClip that carries only its name, so every event
            // gets its own clip object.
            game.cleanBoardSound = Sound("clean board");
            game.showTrumpSound = Sound("show trump");
            game.winningApplause = Sound("applause");
            game.loseSound = Sound("lose");
            game.teamMarriageSound = Sound("team marriage");
            game.oppoMarriageSound = Sound("opponent marriage");
            game.seventhCardSound = Sound("seventh card");
            animate.dealCardSound = Sound("deal");

            // Deck fills ui.cardImage in the same loop that builds the prefabs, so index i of both
            // lists is card id i+1. For example, id 1 is at index 0 and id 32 is at index 31.
            game.cardPrefabs = Deck<CardController>(ui);
            // The deal animation's dummy card is a bare prefab named "Card1".
            animate.dummyCard = Make.Prefab(Make.Object("Card1"));
            game.particleEffect = Make.Prefab(Make.Object("Trump Effect"));
            game.particleEffectWin = Make.Prefab(Make.Object("Win Effect"));

            // The table: the seats (their only children are their cards), the deck, the played cards.
            Transform table = Make.Object("Table").transform;
            game.deckOfCards = Make.Object("Deck", table);
            game.playedCardsParent = Make.Object("Played Cards", table).transform;
            // Only the right, up and left seats get a mid-board point on the animator; there is
            // none for down.
            animate.midBoardRight = Make.Object("Mid Right", table).transform;
            animate.midBoardUp = Make.Object("Mid Up", table).transform;
            animate.midBoardLeft = Make.Object("Mid Left", table).transform;
            game.effectPosition = Make.Object("Effect Position", table).transform;
            game.winEffectPosition = Make.Object("Win Effect Position", table).transform;

            Transform canvas = Make.Object("Canvas").transform;
            Transform content = Make.Object("Content", canvas).transform;
            ui.contentPanel = content;
            // InformerPanel stores a prefab in ui.informerPanel instead of placing a panel on the
            // canvas.
            InformerPanel(ui);
            ui.PlayerImage = Make.Image("Player Picture", canvas);
            // The control button and its label exist from the start but stay hidden until the game
            // turns them on.
            game.controlButton = Make.Button("Control Button", canvas).gameObject;
            game.controlButtonText = Make.Text("Text", game.controlButton.transform);
            game.controlButton.SetActive(false);

            // Passing "0" starts both teams' point texts at "0". The returned slider controller is
            // shared with every seat below.
            UIAnimationController slide = ScoreBoard(ui, canvas, "0");

            // The seats: Down is the user, the others are bots; each with its status and double marks.
            PlayerController[] seats = new PlayerController[4];
            // The array index gives playerID = i + 1, so DOWN is 1, RIGHT 2, UP 3 and LEFT 4. Only
            // index 0 is a human player; the rest are bots.
            string[] sides = { "DOWN", "RIGHT", "UP", "LEFT" };
            for (int i = 0; i < 4; i++)
            {
                // Each seat object is named and tagged "Player" plus its side, for example
                // "PlayerDOWN", and gets no parent.
                PlayerController seat = Make.Object("Player" + sides[i], null, "Player" + sides[i]).AddComponent<PlayerController>();
                seats[i] = seat;
                seat.playerID = i + 1;
                seat.isBot = i != 0;
                // All four seats get the same distributor, game, ui and slide instances, so every
                // seat talks to the one set of controllers on the GameController object.
                Set(seat, "distributor", distributor);
                Set(seat, "GC", game);
                Set(seat, "GUIC", ui);
                Set(seat, "UIAC", slide);
                Transform seatUI = Make.Object(sides[i] + " Seat", canvas).transform;
                seat.myStatus = Make.Object(sides[i] + " Status", seatUI);
                // Only the user's status text starts as "Your Turn"; the bots' texts are empty.
                // Each status object and double/redouble mark starts hidden.
                seat.myStatusText = Make.Text(sides[i] + " Status Text", seat.myStatus.transform, i == 0 ? "Your Turn" : "");
                seat.myStatus.SetActive(false);
                seat.doubleImage = Make.Image(sides[i] + " Double", seatUI, "double").gameObject;
                seat.doubleImage.SetActive(false);
                seat.reDoubleImage = Make.Image(sides[i] + " Redouble", seatUI, "redouble").gameObject;
                seat.reDoubleImage.SetActive(false);
            }
            // Only the user's seat gets an audio source, a turn alert, a timer and the active-hand
            // control. The timer's fill starts at 0, so it begins empty.
            seats[0].gameObject.AddComponent<AudioSource>();
            seats[0].turnAlertSound = Sound("turn alert");
            seats[0].timer = Make.Image("Timer", seats[0].myStatus.transform, "timer");
            seats[0].timer.fillAmount = 0f;
            // ActiveHandController sits under the user's status object, and its hover Image is
            // added to the same object.
            ActiveHandController hand = Make.Object<ActiveHandController>("Active Hand", seats[0].myStatus.transform);
            hand.hover = hand.gameObject.AddComponent<Image>();
            // The animator's seat references follow the same DOWN, RIGHT, UP, LEFT order as the
            // array.
            animate.pDown = seats[0].gameObject;
            animate.pRight = seats[1].gameObject;
            animate.pUp = seats[2].gameObject;
            animate.pLeft = seats[3].gameObject;

            // The call board: buttons "16".."28", Call/Stay, Raise, Confirm with the slider, Pass.
            game.callBoard = Make.Object("Call Board", canvas);
            Transform calls = game.callBoard.transform;
            game.callStatusText = Make.Text("Call Status", calls);
            game.callBoardButtons = new List<Button>();
            // The loop runs 16 to 28 inclusive, giving 13 buttons labelled "16" to "28". Because b
            // is declared inside the loop body, each listener captures its own button, so clicking
            // "20" passes the "20" button to SetUserCall.
            for (int call = 16; call <= 28; call++)
            {
                Button b = Make.Button(call.ToString(), calls);
                b.onClick.AddListener(() => game.SetUserCall(b));
                game.callBoardButtons.Add(b);
            }
            // Call and Stay both route to PressCallButton; only their labels differ here.
            game.callButtonObject = Make.Button("Call", calls, game.PressCallButton).gameObject;
            game.callButtonText = Make.Text("Call Text", game.callButtonObject.transform);
            game.stayButtonObject = Make.Button("Stay", calls, game.PressCallButton).gameObject;
            game.stayButtonText = Make.Text("Stay Text", game.stayButtonObject.transform);
            game.raiseButtonObject = Make.Button("Raise", calls, game.PressRaiseButton).gameObject;
            game.confirmButtonObject = Make.Button("Confirm", calls, game.PressConfirmButton).gameObject;
            game.confirmButtonText = Make.Text("Confirm Text", game.confirmButtonObject.transform);
            Make.Button("Pass", calls, game.PressPassButton);
            // The slider covers the same 16 to 28 range as the buttons and moves in whole steps.
            game.callSlider = Make.Object<Slider>("Call Slider", calls);
            game.callSlider.minValue = 16;
            game.callSlider.maxValue = 28;
            game.callSlider.wholeNumbers = true;
            // The value is set to 16 before the listener is attached, so this first assignment
            // does not reach game.userCall. Only later moves of the slider write userCall.
            game.callSlider.value = 16;
            game.callSlider.onValueChanged.AddListener(v => game.userCall = v);
            game.sliderObject = game.callSlider.gameObject;
            game.callBarText = Make.Text("Call Bar", game.sliderObject.transform);
            // The call board is hidden only after all its children are built, so it stays out of
            // view until the game shows it.
            game.callBoard.SetActive(false);

            // Trump: the selector (C, D, H, S or the seventh card), the button that asks to see it, and
            // the face-down trump shown by suit, [0] C [1] D [2] H [3] S.
            game.triumphSelector = Make.Object("Trump Selector", canvas);
            // There is one selector button per char of indexMap, labelled with that char. Each
            // listener passes its own button to SetTriumph, the same capture as in the call
            // buttons.
            foreach (char suit in CardVariables.indexMap)
            {
                Button b = Make.Button(suit.ToString(), game.triumphSelector.transform);
                b.onClick.AddListener(() => game.SetTriumph(b));
            }
            Make.Button("Seventh Card", game.triumphSelector.transform, game.SetSeventhCardTriumph);
            game.triumphSelector.SetActive(false);
            game.triumphButton = Make.Button("Show Trump", canvas, game.ShowTriumphCard).gameObject;
            game.triumphButton.SetActive(false);
            game.triumphDummyCards = new List<GameObject>();
            // The face-down trump images are added in indexMap order, the same order as the
            // selector buttons above. Each one starts hidden.
            foreach (char suit in CardVariables.indexMap)
            {
                GameObject shown = Make.Image("Trump " + suit, canvas, "trump " + suit).gameObject;
                shown.SetActive(false);
                game.triumphDummyCards.Add(shown);
            }

            // The panels that ask (child 0 is the board UIAnimationController scales in).
            game.setDoublePrefab = Ask("Double Panel", canvas);
            // GetChild(0) is the "Board" object that Ask made, so the question text and the
            // buttons go inside the part that is animated. Ask has already hidden the panel.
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
            // Yes and No both call SinglePlayConfirmation and pass in the clicked button, so the
            // answer is carried by which button arrives.
            Button yes = Make.Button("Yes", board);
            yes.onClick.AddListener(() => game.SinglePlayConfirmation(yes));
            Button no = Make.Button("No", board);
            no.onClick.AddListener(() => game.SinglePlayConfirmation(no));

            // The seventh-card panels offer OK or Abort, and the invalid-deal panel offers Abort
            // to AbortTheGame; all three start hidden.
            game.seventhTriumphPanel = Make.Object("Seventh Trump Panel", canvas);
            game.seventhTriumph = Make.Image("Seventh Trump", game.seventhTriumphPanel.transform);
            Make.Button("Seventh Trump OK", game.seventhTriumphPanel.transform, game.Hide7thTriumphPanel);
            game.seventhTriumphPanel.SetActive(false);
            game.seventhInvalidityPanel = Make.Object("Seventh Invalid Panel", canvas);
            game.seventhInvalidTriumph = Make.Image("Seventh Invalid Trump", game.seventhInvalidityPanel.transform);
            game.seventhTriumphInvalidityMsg = Make.Text("Seventh Invalid Message", game.seventhInvalidityPanel.transform);
            Make.Button("Seventh Trump Abort", game.seventhInvalidityPanel.transform, game.Hide7thTriumphInvalidityPanel);
            game.seventhInvalidityPanel.SetActive(false);
            game.showGameValidity = Make.Object("Invalid Deal Panel", canvas);
            game.invalidityText = Make.Text("Invalid Deal Message", game.showGameValidity.transform);
            Make.Button("Abort", game.showGameValidity.transform, game.AbortTheGame);
            game.showGameValidity.SetActive(false);

            // The last hand's four cards.
            game.lastHandButton = Make.Button("Last Hand", canvas, game.ShowLastHand).gameObject;
            game.lastHandButton.SetActive(false);
            game.showLastHandPanel = Make.Object("Last Hand Panel", canvas);
            Transform last = game.showLastHandPanel.transform;
            game.lastHandStatus = Make.Text("Last Hand Status", last);
            game.lastCardDown = Make.Image("Last Down", last);
            game.lastCardRight = Make.Image("Last Right", last);
            game.lastCardUp = Make.Image("Last Up", last);
            game.lastCardLeft = Make.Image("Last Left", last);
            Make.Button("Close Last Hand", last, game.HideLastHand);
            game.showLastHandPanel.SetActive(false);

            // The round's result, the game's end, and the saved-game question.
            game.roundResult = Make.Object("Round Result", canvas);
            game.roundResultText = Make.Text("Round Result Text", game.roundResult.transform);
            Make.Button("OK", game.roundResult.transform, game.DestroyRoundResult);
            game.roundResult.SetActive(false);
            game.gameWonPanel = Make.Object("Game Won Panel", canvas);
            Make.Text("Game Won Text", game.gameWonPanel.transform, "You won the game!");
            Make.Button("Home", game.gameWonPanel.transform, game.GoToMainMenu);
            game.gameWonPanel.SetActive(false);
            game.gameLostPanel = Make.Object("Game Lost Panel", canvas);
            Make.Text("Game Lost Text", game.gameLostPanel.transform, "You lost the game.");
            Make.Button("Home", game.gameLostPanel.transform, game.GoToMainMenu);
            game.gameLostPanel.SetActive(false);
            // The saved-game panel carries only New Game, which calls HideLoadSavedGamePanel.
            game.loadSavedGamePanel = Make.Object("Saved Game Panel", canvas);
            Make.Button("New Game", game.loadSavedGamePanel.transform, game.HideLoadSavedGamePanel);
            game.loadSavedGamePanel.SetActive(false);

            // Escape's quit panel, and the settings panel with its own quit question.
            ui.quitGamePanel = Make.Object("Quit Panel", canvas);
            ui.quitGameText = Make.Text("Quit Text", ui.quitGamePanel.transform);
            Make.Button("Save", ui.quitGamePanel.transform, ui.SaveGameAndExit);
            Make.Button("Quit", ui.quitGamePanel.transform, ui.GameExit);
            Make.Button("Cancel", ui.quitGamePanel.transform, ui.HideQuitPanel);
            ui.quitGamePanel.SetActive(false);
            // MainGameSettings sits at the scene root with a "button" clip. Its panel is the
            // prefab from BoardSettingsPanel, and the Settings button opens it through ClickPanel.
            MainGameSettings settings = Make.Object<MainGameSettings>("MainGameSettings");
            settings.gameObject.AddComponent<AudioSource>().clip = Sound("button");
            settings.contentPanel = content;
            settings.panel = BoardSettingsPanel();
            Make.Button("Settings", canvas, settings.ClickPanel);
        }
    }
}
