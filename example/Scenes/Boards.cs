using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // Parts both boards ("main" and "mainGameOnline") hold.
    public static partial class Scenes
    {
        // Blank placeholders for sounds.
        static AudioClip Sound(string name)
        {
            return new AudioClip { name = name };
        }

        // The deck: 32 card prefabs in card-id order, named and tagged by card, each with the board's
        // card script T, and their faces for the UI.
        static List<GameObject> Deck<T>(GameUIController ui) where T : Component
        {
            List<GameObject> prefabs = new List<GameObject>();
            ui.cardImage = new List<Sprite>();
            for (int id = 1; id <= 32; id++)
            {
                string name = CardVariables.CardMapReverse[id];
                GameObject card = Make.Object(name, null, name);
                card.AddComponent<T>();
                prefabs.Add(Make.Prefab(card));
                ui.cardImage.Add(Make.Sprite(name));
            }
            return prefabs;
        }

        // The informer panel prefab: child 1 is its Text.
        static void InformerPanel(GameUIController ui)
        {
            GameObject informer = Make.Object("Informer Panel");
            Make.Image("Frame", informer.transform);
            Make.Text("Message", informer.transform);
            ui.informerPanel = Make.Prefab(informer);
        }

        // The score board that slides in and out: bid, points, and the teams' status marks.
        static UIAnimationController ScoreBoard(GameUIController ui, Transform canvas, string points)
        {
            UIAnimationController slide = Make.Object<UIAnimationController>("UIAnimationController");
            Transform score = Make.Object("Score Board", canvas).transform;
            slide.gameState = score.gameObject;
            slide.inBtn = Make.Button("Score In", canvas, slide.ScoreBoardSliderIn).gameObject;
            slide.outBtn = Make.Button("Score Out", canvas, slide.ScoreBoardSliderOut).gameObject;
            ui.HighestBidderName = Make.Text("Bidder", score);
            ui.HighestBid = Make.Text("Bid", score);
            ui.UpDownTeamPointText = Make.Text("Team Points", score, points);
            ui.LeftRightTeamPointText = Make.Text("Opponent Points", score, points);
            ui.teamRed = Make.Sprite("team red");
            ui.teamBlack = Make.Sprite("team black");
            ui.opponentRed = Make.Sprite("opponent red");
            ui.opponentBlack = Make.Sprite("opponent black");
            ui.teamStatusImage = Make.Image("Team Status", score, "team red");
            ui.opponentStatusImage = Make.Image("Opponent Status", score, "opponent red");
            ui.teamScoreCards = Marks("Team Score ", score);
            ui.opponentScoreCards = Marks("Opponent Score ", score);
            return slide;
        }

        // Status marks 0..5 of a team; 0 shows at the start.
        static List<GameObject> Marks(string prefix, Transform parent)
        {
            List<GameObject> marks = new List<GameObject>();
            for (int i = 0; i < 6; i++)
            {
                marks.Add(Make.Image(prefix + i, parent, "score " + i).gameObject);
                marks[i].SetActive(i == 0);
            }
            return marks;
        }

        // A panel that asks; child 0 is the board UIAnimationController scales in.
        static GameObject Ask(string name, Transform parent)
        {
            GameObject panel = Make.Object(name, parent);
            Make.Object("Board", panel.transform);
            panel.SetActive(false);
            return panel;
        }

        // The settings panel prefab: child 0 the settings, child 1 Close (wired by MainGameSettings),
        // then the quit questions SettingsBoardController switches to, offline and online.
        static GameObject BoardSettingsPanel()
        {
            GameObject root = Make.Object("Settings Panel");
            SettingsBoardController sb = root.AddComponent<SettingsBoardController>();
            sb.settingsPanel = Make.Object("Settings Board", root.transform);
            Make.Button("Close", root.transform);
            sb.quitGamePanel = Make.Object("Settings Quit Panel", root.transform);
            Make.Button("Save", sb.quitGamePanel.transform, sb.SaveAndExit);
            Make.Button("Quit", sb.quitGamePanel.transform, sb.GameExit);
            Make.Button("Cancel", sb.quitGamePanel.transform, sb.HideQuitPanel);
            sb.quitGamePanel.SetActive(false);
            sb.onlineQuitPanel = Make.Object("Online Quit Panel", root.transform);
            Make.Button("Leave Game", sb.onlineQuitPanel.transform, sb.GameExit);
            Make.Button("Stay In Game", sb.onlineQuitPanel.transform, sb.HideQuitPanel);
            sb.onlineQuitPanel.SetActive(false);
            Make.Button("Main Menu", sb.settingsPanel.transform, sb.MainMenuClicked);
            sb.signInBtn = Make.Object("Signed Out", sb.settingsPanel.transform);
            sb.signOutBtn = Make.Object("Signed In", sb.settingsPanel.transform);
            return Make.Prefab(root);
        }
    }
}
