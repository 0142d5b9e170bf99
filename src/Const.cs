/*
 * Holds shared string constants: scene names, setting and state keys, share texts and object names
 * or tags. It also holds an enum of named audio clip indexes. The class is never used as a
 * component here, only through its static members.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
    /// <summary>
    /// Scene names for loading scenes; they must match the names of the scenes in the build.
    /// </summary>
    public static string START_SCENE = "StartScene";
    public static string CHOOSE_LEVEL = "ChooseLevelScene";
    public static string CHOOSE_PATIENT = "ChoosePatientScene";
    public static string DIAGNOSTICS = "DiagnosticsScene";
    public static string TREATMENT = "TreatmentScene";
    public static string CLEANING = "CleaningScene";
    public static string REMOVAL = "RemovalScene";
    public static string BRACERS = "BracersScene";
    public static string WHITENING = "WhiteningScene";
    public static string PREVIEW = "PreviewScene";
    public static string GALLERY_SCENE = "GalleryScene";

    /// <summary>
    /// From here on, keys and texts; SOUND and MUSIC are read as PlayerPrefs integer keys, where
    /// nonzero means enabled.
    /// </summary>
    public static string POP_UP_TXT = "Tap the spots to apply the cream";
    public static string PATIENT_POS = "Patient_Pos";
    public static string PATIENT_SCA = "Patient_Sca";
    public static string CHOSEN_PATIENT = "Chosen_Patient";
    public static string LEVEL_UNLOCKED = "Level_Unlocked";
    public static string TOOTH_CLEANED = "ToothCleaned";
    public static string STICKER_SELECTED = "StickerSelected";
    public static string CURRENT_STICKER = "CurrentSticker";
    public static string SOUND = "Sound";
    public static string MUSIC = "Music";
    public static string CHOOSE_LEVEL_FROM_START = "ChooseLvlFromStart";
    /// <summary>
    /// Read from Application.productName once, when the class is first initialised, not on each
    /// use.
    /// </summary>
    public static string SHARE_IMAGE_SUBJECT = Application.productName;
    /// <summary>
    /// The share text and subject are both attached to the Android share intent built by the
    /// gallery.
    /// </summary>
    public static string SHARE_IMAGE_TEXT = "Here is the photo of healthy white teeth that I have cured playing Be A Real Dentist game. You can do it too, just download for free.";
    public static string BACK_PRESSED = "BackPressed";
    public static string FIRST_TIME = "FirstTime";
    public static string CHOOSE_LEVEL_BACK = "ChooseLevelBack";

    /// <summary>
    /// From here on, names compared or assigned elsewhere; UNTAGGED matches Unity's default tag
    /// name.
    /// </summary>
    public static string UNTAGGED = "Untagged";
    public static string BACTERIA = "Bacteria";
    public static string STAIN = "Stain";
    public static string STICKER = "Sticker";
    public static string SPRAY = "Spray";
    public static string GUM = "Gum";
    public static string MIRROR = "Mirror";
    public static string PICKER = "Picker";
    public static string CUT = "Cut";
    public static string CREAM = "Cream";
    public static string END_OF_ZOOM = "EndOfZoom";
    public static string TOOTH_CRACK = "ToothCrack";
    public static string CANDY = "Candy";
    public static string PICKER_TOOTH = "PickerTooth";
    public static string PASTE_COUNTER = "PasteCounter";
    public static string TOP_RIGHT_TEETH_COL = "TopRightTeethCol";
    public static string BOT_LEFT_TEETH_COL = "BotLeftTeethCol";
    public static string BOT_RIGHT_TEETH_COL = "BotRightTeethCol";
    public static string TOOTH_PASTE = "ToothPaste";
    public static string YELLOW_TEETH = "YellowTeeth";
    public static string TILE = "Tile";
    public static string PICKER_WITH_TILE = "PickWithTile";
    public static string BROKEN_TOOTH = "BrokenTooth";
    public static string TOOTH_WITH_TILE = "ToothWithTile";
    public static string BUBBLE_FOAM = "BubbleFoam";
    public static string BLACK_TOOTH = "BlackTooth";
    public static string DRILL_COLLIDER = "DrillCollider";
    public static string TOOTH_IN_POSITION = "ToothInPosition";
    public static string MISSING_TOOTH = "MissingTooth";
    public static string SPRAY_COLLIDER = "SprayCollider";
    public static string TEETH_COUNT = "TeethCount";
    public static string TOOTH_1 = "Tooth1";
    public static string XRAY = "XRay";

    /// <summary>
    /// SoundManager clip indexes that are named rather than passed as numbers.
    /// </summary>
    public enum AUDIOS
    {
        BTNS = 0,
        LIGHT = 4
    }

}
