/*
 * Builds the main menu scene: a fresh app controller, then a UI Root holding the MenuController
 * and every page it switches between. The main button panel and the lower row stay visible. The
 * story, survival, help, language, controls scale, gallery, score and achievement pages start
 * hidden, and so does the back button. Action builds plain buttons with an optional caption key,
 * Switch builds the sound and music checkboxes, and Level builds the level tiles; each result goes
 * into a menu field or references the menu controller.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes {

    /// <summary>
    /// Scene 0, the main menu: the app controller, then the UI Root with the menu, its pages and their buttons.
    /// </summary>
    private static void BuildMenu() {
        AppController();
        // The UI Root stands at y 1000, where the level GUI also puts its root.
        GameObject root = Obj("UI Root", null, 0, 1000);
        GameObject menuObject = Obj("Menu", root);
        MenuController menu = menuObject.AddComponent<MenuController>();
        GameObject blind = Sprite("Blind", menuObject, "blind").gameObject;
        // The blind tween names OnBlindEnd on the menu object and starts disabled.
        menu.blindObject = Tween(blind, menuObject, "OnBlindEnd", 0.3f);
        menu.blindObject.enabled = false;
        menu.darkObject = Sprite("Dark", menuObject, "dark");
        Hidden(menu.darkObject.gameObject);
        menu.loadingPlaceholder = Hidden(Sprite("LoadingPlaceholder", menuObject, "loading").gameObject);
        menu.topLabel = Label("TopLabel", menuObject, "Main menu");
        menu.topLabel.transform.localPosition = new Vector3(0, 280, 0);

        // The main page: the big buttons, the row of small ones, its background and the back button of the other pages.
        menu.menuButtonsPanel = Obj("MenuButtons", menuObject, 0, 40);
        // The big buttons run 80 apart from 160 down to -160; the score and achievements buttons
        // get no caption key.
        menu.storyButton = Action("StoryButton", menu.menuButtonsPanel, 0, 160, "menu_story");
        menu.survivalButton = Action("SurvivalButton", menu.menuButtonsPanel, 0, 80, "menu_survival");
        menu.scoreButton = Action("ScoreButton", menu.menuButtonsPanel, 0, 0);
        menu.achivmentsButton = Action("AchievementsButton", menu.menuButtonsPanel, 0, -80);
        menu.galleryButton = Action("GalleryButton", menu.menuButtonsPanel, 0, -160, "menu_gallery");
        menu.galleryButtonEffect = Sprite("GalleryButtonEffect", menu.galleryButton.gameObject, "gallery_glow").gameObject;
        menu.downPanel = Obj("DownPanel", menuObject, 0, -280);
        menu.helpButton = Action("HelpButton", menu.downPanel, -400, 0, "menu_help");
        menu.controlsScaleSetupButton = Action("ControlsButton", menu.downPanel, -280, 0, "menu_controls");
        menu.languageChoose = Action("LanguageButton", menu.downPanel, -160, 0, "menu_language");
        menu.languageChoose.gameObject.AddComponent<LanguageButton>().languageSprite = Sprite("LanguageFlag", menu.languageChoose.gameObject, "eng");
        menu.soundCheckbox = Switch<SoundsChangeButton>("SoundCheckbox", menu.downPanel, 160, GuiOptionsButton.ButtonType.Sound, "SoundOffSign");
        menu.musicCheckbox = Switch<MusicChangeButton>("MusicCheckbox", menu.downPanel, 280, GuiOptionsButton.ButtonType.Music, "MusicOffSign");
        // The ad button is a plain object at the centre of the row, with RemoveAdButton rather
        // than an ActionButton.
        menu.adRemoveButton = Obj("RemoveAdButton", menu.downPanel, 0, 0);
        menu.adRemoveButton.AddComponent<RemoveAdButton>();
        Obj("ExitButton", menu.downPanel, 400, 0).AddComponent<AppExit>();
        menu.menuBackPanel = Sprite("MenuBackPanel", menuObject, "menu_back").gameObject;
        menu.backButton = Action("BackButton", menuObject, -400, 280);
        Hidden(menu.backButton.gameObject);

        // Story page: the draggable list of the eight story levels and one more that never opens.
        menu.storyPanel = Hidden(Obj("StoryPanel", menuObject));
        GameObject scroll = Obj("StoryScroll", menu.storyPanel);
        scroll.AddComponent<UIDraggablePanel>();
        GameObject levelGrid = Obj("LevelGrid", scroll);
        UIGrid grid = levelGrid.AddComponent<UIGrid>();
        grid.cellWidth = 300;
        levelGrid.AddComponent<UICenterOnLevelButton>();
        scroll.AddComponent<StoryLevelDraggablePanel>().grid = grid;
        for (int i = 1; i <= 8; i++) {
            // Tiles sit 300 apart from 0 to 2100, matching the grid's cell width of 300; tile i
            // carries level index i.
            Level("Level" + i, levelGrid, (i - 1) * 300, i, true, "level_title_" + i, menu);
        }
        // LevelMore takes the next slot at 2400 with index 11, is not clickable and shows the
        // level_more image.
        Level("LevelMore", levelGrid, 8 * 300, 11, false, "level_unknown", menu);

        menu.survivalPanel = Hidden(Obj("SurvivalPanel", menuObject));
        // The survival tiles carry indexes 9 and 10, the levels that BuildSurvival turns into
        // zombie and slimer arenas.
        Level("Survival9", menu.survivalPanel, -200, 9, true, "level_title_9", menu);
        Level("Survival10", menu.survivalPanel, 200, 10, true, "level_title_10", menu);

        menu.helpPanel = Hidden(Obj("HelpPanel", menuObject));
        Label("HelpText", menu.helpPanel, "", "help_text");

        menu.languageChoosePanel = Hidden(Obj("LanguagePanel", menuObject));
        menu.chooseRussian = Action("RussianButton", menu.languageChoosePanel, -150, 0);
        // Each language button holds the name of the language it selects.
        menu.chooseRussian.gameObject.AddComponent<LanguageSwitchButton>().language = "Russian";
        menu.chooseEnglish = Action("EnglishButton", menu.languageChoosePanel, 150, 0);
        menu.chooseEnglish.gameObject.AddComponent<LanguageSwitchButton>().language = "English";

        // Controls scale page: the bar previews the scale on a mock of the two in-game control panels.
        menu.controlsScaleSetupPanel = Hidden(Obj("ControlsScalePanel", menuObject));
        GameObject bar = Obj("ScaleScrollBar", menu.controlsScaleSetupPanel, 0, -150);
        bar.AddComponent<UIScrollBar>();
        ControlsScaleScrollBar scaleBar = bar.AddComponent<ControlsScaleScrollBar>();
        GameObject mock = Obj("ControlsMock", menu.controlsScaleSetupPanel, 0, 50);
        scaleBar.mock = mock.AddComponent<MobileControlsScale>();
        // The mock panels at -300 and 300 stand for the in-game LeftControls and RightControls at
        // -400 and 400.
        scaleBar.mock.panels = new[] { Obj("MockLeftPanel", mock, -300, 0).transform, Obj("MockRightPanel", mock, 300, 0).transform };
        // The reset button gets the scale bar it acts on.
        Obj("ResetScaleButton", menu.controlsScaleSetupPanel, 300, -150).AddComponent<ResetScaleButton>().scroll = scaleBar;
        Label("ControlsText", menu.controlsScaleSetupPanel, "", "controls_text").transform.localPosition = new Vector3(0, 200, 0);

        // Gallery page: Gallery fills the grid with clones of the image button; the full image hides the grid and back button.
        menu.galleryPanel = Hidden(Obj("GalleryPanel", menuObject));
        Gallery gallery = menu.galleryPanel.AddComponent<Gallery>();
        // Eight textures, gallery_1 to gallery_8, one per image button.
        gallery.images = Enumerable.Range(1, 8).Select(i => Texture("gallery_" + i)).ToArray();
        GameObject imageButton = Prefab("GalleryImageButton");
        imageButton.AddComponent<UISprite>();
        gallery.galleryImagePrefab = imageButton.AddComponent<GalleryImageButton>();
        GameObject galleryGrid = Obj("GalleryGrid", menu.galleryPanel, -525, 0);
        // With cells 150 wide and the grid at -525, the eighth cell lands at -525 + 7 × 150 = 525,
        // mirroring the first.
        galleryGrid.AddComponent<UIGrid>().cellWidth = 150;
        // The full image starts hidden and is offset to z -5 from the panel.
        gallery.fullImage = Hidden(Obj("GalleryFullImage", menu.galleryPanel, 0, 0, -5)).AddComponent<GalleryFullImage>();
        gallery.fullImage.imageComponent = Obj("FullImageTexture", gallery.fullImage.gameObject).AddComponent<UITexture>();
        gallery.fullImage.hideObjects = new[] { galleryGrid, menu.backButton.gameObject };
        // The close and save buttons get the full image's OnHide and the gallery's
        // SaveAndOpenCurrentImage as their Action delegates.
        Action("CloseImageButton", gallery.fullImage.gameObject, 400, 280).Action = gallery.fullImage.OnHide;
        Action("SaveImageButton", gallery.fullImage.gameObject, 400, -280).Action = gallery.SaveAndOpenCurrentImage;

        // Local score and achievement pages: no menu button opens them, but their entries read the social platform.
        menu.localScorePanel = Hidden(Obj("LocalScorePanel", menuObject));
        for (int i = 1; i <= 10; i++) {
            // Score lines run from y 225 for level 1 down to -225 for level 10, 50 apart; each
            // name label's key is level_title_ plus the index.
            LocalScoreLine line = Obj("ScoreLine" + i, menu.localScorePanel, 0, 275 - i * 50).AddComponent<LocalScoreLine>();
            line.levelIndex = i;
            line.levelNameLabel = Label("ScoreLine" + i + "Name", line.gameObject, "", "level_title_" + i);
            line.scoreLabel = Label("ScoreLine" + i + "Score", line.gameObject, "-");
            line.scoreLabel.transform.localPosition = new Vector3(300, 0, 0);
        }
        menu.localAchivmentsPanel = Hidden(Obj("LocalAchievementsPanel", menuObject));
        int index = 0;
        foreach (var entry in GameSocialConstants.ACHIEVEMENTS_SPRITES_NAMES) {
            // Four achievements per row, 200 apart in x from -300, with rows 150 apart from 200;
            // the fifth entry, index 4, lands at (-300, 50).
            GameObject go = Obj("Achievement_" + entry.Key, menu.localAchivmentsPanel, -300 + index % 4 * 200, 200 - index / 4 * 150);
            LocalAchievement achievement = go.AddComponent<LocalAchievement>();
            achievement.achievementId = entry.Key;
            achievement.achievementSprite = go.AddComponent<UISprite>();
            achievement.achievementSprite.spriteName = entry.Value;
            index++;
        }
    }

    /// <summary>
    /// A menu button whose click runs the Action the menu gives it, with its caption when it has one.
    /// </summary>
    private static ActionButton Action(string name, GameObject parent, float x, float y, string key = null) {
        GameObject go = Obj(name, parent, x, y);
        // Without a key the button gets no label child.
        if (key != null) {
            Label(name + "Label", go, "", key);
        }
        return go.AddComponent<ActionButton>();
    }

    /// <summary>
    /// A sound or music checkbox: the option toggles the volume, the change button shows the sign while it is off.
    /// </summary>
    private static GameObject Switch<T>(string name, GameObject parent, float x, GuiOptionsButton.ButtonType type, string sign) where T : Component {
        GameObject go = Option(name, parent, type).gameObject;
        // The local position is set to (x, 0, 0) after Option, replacing whatever position Option
        // gave it.
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.AddComponent<SwitchWithSign>().sign = Sprite(sign, go, "off_sign").gameObject;
        // The off sign is a child sprite held by SwitchWithSign; T is added last and may be any
        // Component type.
        go.AddComponent<T>();
        return go;
    }

    private static LoadLevelButton Level(string name, GameObject parent, float x, int index, bool clickable, string titleKey, MenuController menu) {
        LoadLevelButton button = Obj(name, parent, x).AddComponent<LoadLevelButton>();
        button.levelIndex = index;
        button.clickable = clickable;
        button.lockIcon = Sprite(name + "Lock", button.gameObject, "level_lock").gameObject;
        // Clickable tiles show level_ plus their index and the locked extra tile shows level_more;
        // every tile gets a lock icon and a title label by key.
        button.levelImage = Sprite(name + "Image", button.gameObject, clickable ? "level_" + index : "level_more").gameObject;
        button.levelTitle = Label(name + "Title", button.gameObject, "", titleKey);
        button.menuController = menu;
        return button;
    }
}
