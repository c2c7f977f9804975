using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code the objects that Unity's scene would hold, loads them and runs them on
/// the console (see the README for the commands).
/// </summary>
public static class Program
{
    public static void Main()
    {
        BuildScene();
        Player.Load();
        Player.Run(System.Console.In);
    }

    /// <summary>
    /// Builds the scene with the fields that the inspector would set, and returns its game.
    /// </summary>
    public static GameController BuildScene()
    {
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.soundClick = new AudioClip("click");
        soundManager.soundCardFlip = new AudioClip("card flip");
        soundManager.soundCardTake = new AudioClip("card take");
        soundManager.soundCardDrop = new AudioClip("card drop");
        soundManager.soundUndo = new AudioClip("undo");
        soundManager.soundGameWin = new AudioClip("game win");
        AudioSource music = Child(sound, "Music").AddComponent<AudioSource>();
        music.clip = new AudioClip("music");
        SetField(soundManager, "musicSource", music);

        // The screens come before the game, so ScreenGame.Awake deactivates the game before the
        // game's own Awake runs; that one runs when the game screen first shows.
        ScreenManager manager = new GameObject("ScreenManager").AddComponent<ScreenManager>();
        ScreenMenu menu = AddScreen<ScreenMenu>(manager, ScreenManager.ScreenType.Menu);
        ScreenMenuPlay menuPlay = AddScreen<ScreenMenuPlay>(manager, ScreenManager.ScreenType.MenuPlay);
        ScreenSaveContinue saveContinue = AddScreen<ScreenSaveContinue>(manager, ScreenManager.ScreenType.SaveContinue);
        ScreenInstructions instructions = AddScreen<ScreenInstructions>(manager, ScreenManager.ScreenType.Instructions);
        ScreenAbout about = AddScreen<ScreenAbout>(manager, ScreenManager.ScreenType.About);
        ScreenGame screenGame = AddScreen<ScreenGame>(manager, ScreenManager.ScreenType.Game);
        ScreenGameMenu gameMenu = AddScreen<ScreenGameMenu>(manager, ScreenManager.ScreenType.GameMenu);
        SetField(manager, "screens", new Screen[] { menu, menuPlay, saveContinue, instructions, about, screenGame, gameMenu });

        AddButton(menu, "Play", menu.OnPlayGameClicked);
        AddButton(menu, "Instructions", menu.OnInstructionClicked);
        AddButton(menu, "About", menu.OnAboutClicked);
        Button btnSounds = AddButton(menu, "Sounds", menu.OnSoundsClicked);
        btnSounds.gameObject.AddComponent<Image>();
        AddButton(menu, "Back", menu.OnBackBtnPress);
        SetField(menu, "btnSounds", btnSounds.gameObject);
        SetField(menu, "soundSprites", new Sprite[] { new Sprite("sound on", 1f, 1f), new Sprite("sound off", 1f, 1f) });

        AddButton(menuPlay, "Mode1", menuPlay.OnPlayMode1Clicked);
        AddButton(menuPlay, "Mode2", menuPlay.OnPlayMode2Clicked);
        AddButton(menuPlay, "Mode3", menuPlay.OnPlayMode3Clicked);
        AddButton(menuPlay, "Back", menuPlay.OnBackBtnPress);

        SetField(saveContinue, "textContinue", Child(saveContinue.gameObject, "ContinueText").AddComponent<Text>());
        AddButton(saveContinue, "Yes", saveContinue.YesButtonPressed);
        AddButton(saveContinue, "No", saveContinue.NoButtonPressed);

        SetField(instructions, "textInstr", Child(instructions.gameObject, "InstructionsText").AddComponent<Text>());
        AddButton(instructions, "Menu", instructions.OnMenuButtonPressed);

        SetField(about, "textAbout", Child(about.gameObject, "AboutText").AddComponent<Text>());
        AddButton(about, "Menu", about.OnMenuButtonPressed);

        AddButton(gameMenu, "MainMenu", gameMenu.OnMainMenuClicked);
        AddButton(gameMenu, "Continue", gameMenu.OnContinueClicked);
        AddButton(gameMenu, "Restart", gameMenu.OnRestartClicked);

        // The board: one collider over all of it takes the mouse; each stack has its own collider.
        GameObject board = new GameObject("Board");
        AddCollider(board, 0f, -1f, 8f, 9f);
        GameController game = board.AddComponent<GameController>();
        SetField(game, "manager", manager);
        game.dockClosed = AddCollider(Child(board, "dockClosed"), -3f, 2.5f, 1f, 1.4f);
        game.dock = AddCollider(Child(board, "dock"), -2f, 2.5f, 1f, 1.4f);
        for (int i = 0; i < 4; i++)
        {
            game.saves[i] = AddCollider(Child(board, "save" + i), i, 2.5f, 1f, 1.4f);
        }
        for (int i = 0; i < 7; i++)
        {
            game.slots[i] = AddCollider(Child(board, "slot" + i), i - 3f, -2f, 1f, 7f);
        }
        game.dockClosedBg = Child(board, "dockClosedBg");
        game.dockClosedBg.transform.position = new Vector3(-3f, 2.5f, 1f);
        game.dockClosedBg.AddComponent<SpriteRenderer>();
        SetField(game, "dockClosedSprites", new Sprite[] { new Sprite("closed deck", 1f, 1.4f), new Sprite("closed deck, no second pass", 1f, 1.4f) });
        game.hand = Child(board, "hand");
        game.hand.AddComponent<HandController>();

        game.txtTime = Child(board, "txtTime").AddComponent<Text>();
        game.txtScore = Child(board, "txtScore").AddComponent<Text>();
        game.icoTime = Child(board, "icoTime");
        game.icoTime.AddComponent<Image>().sprite = new Sprite("time", 1f, 1f);
        game.icoScore = Child(board, "icoScore");
        game.icoScore.AddComponent<Image>().sprite = new Sprite("score", 1f, 1f);
        game.winDialog = Child(board, "winDialog");
        game.winDialogText = Child(game.winDialog, "winDialogText").AddComponent<Text>();
        game.btnPause = AddButton(game, "Pause", screenGame.OnGameMenuClicked);
        game.btnUndo = AddButton(game, "Undo", game.undoMove);
        game.btnUndoSprites = new Sprite[] { new Sprite("undo inactive", 1f, 1f), new Sprite("undo active", 1f, 1f) };
        game.btnUndo.gameObject.AddComponent<Image>().sprite = game.btnUndoSprites[0];
        game.btnWinOk = AddButton(game, "WinOk", screenGame.OnGameWinOkClicked);
        SetField(screenGame, "game", game);
        SetField(gameMenu, "game", game);
        SetField(menuPlay, "game", board);
        SetField(saveContinue, "game", board);

        // The card prefab is an asset, not in play: it is kept under an inactive root.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject card = Child(prefabs, "Card");
        card.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
        CardModel cardModel = card.AddComponent<CardModel>();
        cardModel.cardBack = new Sprite("back", 2f, 2.8f);
        card.AddComponent<SpriteRenderer>().sprite = cardModel.cardBack;
        cardModel.cardFaces = new Sprite[GameController.CARDS_COUNT];
        string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        string[] suits = { "♣", "♦", "♠", "♥" };
        for (int i = 0; i < GameController.CARDS_COUNT; i++)
        {
            cardModel.cardFaces[i] = new Sprite(ranks[i % 13] + suits[i / 13], 2f, 2.8f);
        }
        cardModel.scaleCurve = new AnimationCurve(new Keyframe(0f, 0.45f), new Keyframe(0.5f, 0f), new Keyframe(1f, 0.45f));
        game.cardsPrefab = card;
        return game;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static GameObject AddCollider(GameObject holder, float x, float y, float width, float height)
    {
        holder.transform.position = new Vector3(x, y, 0f);
        holder.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return holder;
    }

    private static T AddScreen<T>(ScreenManager manager, ScreenManager.ScreenType type) where T : Screen, new()
    {
        T screen = Child(manager.gameObject, type + "Screen").AddComponent<T>();
        SetField(screen, "Type", type);
        SetField(screen, "manager", manager);
        return screen;
    }

    private static Button AddButton(Component owner, string name, System.Action onClick)
    {
        Button button = Child(owner.gameObject, name).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Sets a field as Unity's serializer does, private ones of base classes included.
    /// </summary>
    private static void SetField(object target, string field, object value)
    {
        FieldInfo info = null;
        for (System.Type type = target.GetType(); info == null; type = type.BaseType)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        info.SetValue(target, value);
    }
}
