/*
 * Builds the credits page from separate UI objects: the screen itself as a full-screen background,
 * a title image, three text headings with names under them, an exit image and a selector. The
 * constructor registers the screen and then every element with the UI manager, placing each by
 * percent and sizing images in pixels. ButtonPressed is the only input path. A or B removes the
 * screen, returns to the main menu and plays the press sound, and OnRemove takes the elements
 * down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using ShipGameData.Managers;

namespace ShipGameData
{
    public class CreditsScreen : UIObject
    {   
        /* Const's */
        private const float START_X = 0.3f;

        /* Set the position of each item */
        Vector2 ART_TITLE_POS = new Vector2(START_X, 0.45f);
        /// <summary>
        /// Names sit 0.07 below their heading; the art heading at 0.45 has two names, at 0.52 and
        /// 0.59.
        /// </summary>
        Vector2 GARDETIA_POS = new Vector2(START_X, 0.52f);
        Vector2 DIA_POS = new Vector2(START_X, 0.59f);

        /// <summary>
        /// Programming is placed highest on screen (0.27), above art (0.45) and sound (0.70), so
        /// the display order differs from the field order.
        /// </summary>
        Vector2 CODE_TITLE_POS = new Vector2(START_X, 0.27f);
        Vector2 LORVOTIA_POS = new Vector2(START_X, 0.34f);

        Vector2 SOUND_TITLE_POS = new Vector2(START_X, 0.7f);
        Vector2 ALDENIA_POS = new Vector2(START_X, 0.77f);

        Vector2 TITLE_POS = new Vector2(0.4f, 0.11f);
        /// <summary>
        /// Pixel sizes are stored as floats and cast to int when passed to SetSizeByPixels.
        /// </summary>
        Vector2 TITLE_SIZE = new Vector2(300, 100);

        Color HEADING_TEXT_COLOR = Color.Black;
        Color TEXT_COLOR = Color.Black;

        Vector2 HEADING_TEXT_SCALE = new Vector2(.75f, .75f);
        Vector2 NAME_TEXT_SCALE = new Vector2(.6f, .6f);

        /// <summary>
        /// Shared by the exit option and the selector so the selector image matches the option it
        /// marks.
        /// </summary>
        Vector2 PAUSE_OPTION_SIZE = new Vector2(200, 75);
        Vector2 EXIT_POS = new Vector2(0.7f, 0.75f);

         /* Our UI elements */
        UIObject Title;

        UIObject ArtTitle;
        UIObject CodeTitle;
        UIObject SoundTitle;

        UIObject GardetiaName;
        UIObject DiaName;

        UIObject LorvotiaName;
        UIObject AldeniaName;

        UIObject Exit;


        UIObject Selector;
        
        public CreditsScreen()
        {
            /* Background */
            TextureID = TextureType.TEXTURE_MM_Background;
            // Covers the full screen with the background texture and registers before any of its
            // elements.
            SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1.0f, 1.0f);
            GlobalManagers.UIManager.AddUIObject(this);

            /* Title */
            Title = new UIObject();
            Title.SetPositionByPercent(TITLE_POS);
            Title.SetSizeByPixels((int)TITLE_SIZE.X, (int)TITLE_SIZE.Y);
            Title.TextureID = TextureType.TEXTURE_TEXT_Credits;
            GlobalManagers.UIManager.AddUIObject(Title);

            /* Headings */
            ArtTitle = new UIObject();
            // Headings get Text, colour and scale but no TextureID, unlike the title and exit
            // images.
            ArtTitle.SetPositionByPercent(ART_TITLE_POS);
            ArtTitle.Text = "ART";
            ArtTitle.RenderColor = HEADING_TEXT_COLOR;
            ArtTitle.TextScale = HEADING_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(ArtTitle);

            CodeTitle = new UIObject();
            CodeTitle.SetPositionByPercent(CODE_TITLE_POS);
            CodeTitle.Text = "PROGRAMMING";
            CodeTitle.RenderColor = HEADING_TEXT_COLOR;
            CodeTitle.TextScale = HEADING_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(CodeTitle);

            SoundTitle = new UIObject();
            SoundTitle.SetPositionByPercent(SOUND_TITLE_POS);
            SoundTitle.Text = "SOUND";
            SoundTitle.RenderColor = HEADING_TEXT_COLOR;
            SoundTitle.TextScale = HEADING_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(SoundTitle);

            /* Values */
            GardetiaName = new UIObject();
            GardetiaName.SetPositionByPercent(GARDETIA_POS);
            // Concatenating the double-quote char into the string wraps the middle word in
            // quotation marks on screen.
            GardetiaName.Text = "Sam " + '"' + "Skyfire" + '"' + " Carter";
            GardetiaName.RenderColor = TEXT_COLOR;
            GardetiaName.TextScale = NAME_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(GardetiaName);

            DiaName = new UIObject();
            DiaName.SetPositionByPercent(DIA_POS);
            DiaName.Text = "Jamie Fields";
            DiaName.RenderColor = TEXT_COLOR;
            DiaName.TextScale = NAME_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(DiaName);

            LorvotiaName = new UIObject();
            LorvotiaName.SetPositionByPercent(LORVOTIA_POS);
            LorvotiaName.Text = "Chris Novak -- chris.novak@mail.example";
            LorvotiaName.RenderColor = TEXT_COLOR;
            LorvotiaName.TextScale = NAME_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(LorvotiaName);

            AldeniaName = new UIObject();
            AldeniaName.SetPositionByPercent(ALDENIA_POS);
            AldeniaName.Text = "Robin Meyer";
            AldeniaName.RenderColor = TEXT_COLOR;
            AldeniaName.TextScale = NAME_TEXT_SCALE;
            GlobalManagers.UIManager.AddUIObject(AldeniaName);

            /* Selector */
            Selector = new UIObject();
            Selector.TextureID = TextureType.TEXTURE_OptionSelector;
            Selector.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            GlobalManagers.UIManager.AddUIObject(Selector);

            /* Exit */
            Exit = new UIObject();
            Exit.SetPositionByPercent(EXIT_POS);
            Exit.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
            GlobalManagers.UIManager.AddUIObject(Exit);

            // Exit is the only option, so the selector is attached to it once and never moved.
            Selector.Parent = Exit;
        }

        /// <summary>
        /// Either A or B leaves the screen; any other button is ignored.
        /// </summary>
        public void ButtonPressed(Buttons Key)
        {
            if (Key == Buttons.A
                || Key == Buttons.B)
            {
                // Only the screen itself is removed here; its ten elements are removed by
                // OnRemove.
                GlobalManagers.UIManager.RemoveUIObject(this);
                GlobalManagers.GameManager.MainMenu.BackToMainMenu();
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
            }
        }

        /// <summary>
        /// Removes each of the ten elements the constructor registered, so none stays on screen
        /// after the credits close; an element added to the constructor needs a matching removal
        /// here.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();

            GlobalManagers.UIManager.RemoveUIObject(Title);

            GlobalManagers.UIManager.RemoveUIObject(ArtTitle);
            GlobalManagers.UIManager.RemoveUIObject(CodeTitle);
            GlobalManagers.UIManager.RemoveUIObject(SoundTitle);

            GlobalManagers.UIManager.RemoveUIObject(GardetiaName);
            GlobalManagers.UIManager.RemoveUIObject(DiaName);
            GlobalManagers.UIManager.RemoveUIObject(LorvotiaName);
            GlobalManagers.UIManager.RemoveUIObject(AldeniaName);

            GlobalManagers.UIManager.RemoveUIObject(Exit);
            GlobalManagers.UIManager.RemoveUIObject(Selector);
        }

    }
}
