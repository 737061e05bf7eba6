/*
 * Translates between keyboard or gamepad KeyCodes, their positions in fixed tables and the labels
 * shown for them. Each pair of arrays is parallel: a label names the KeyCode at the same index.
 * Entries must therefore be added or moved in both at once, and a number from a ...ToNum method
 * means a table position. Number-based methods index directly, while key- and label-based ones
 * scan linearly and return the first match or a not-found value.
 */
using UnityEngine;

public class KeyCodeSetter: MonoBehaviour{
    //キーボードのキーコード
    public static KeyCode[] b_keyc = new KeyCode[]{
        KeyCode.A, KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5,
        KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.AltGr, KeyCode.Ampersand,
        KeyCode.Asterisk, KeyCode.At, KeyCode.B, KeyCode.BackQuote, KeyCode.Backslash , KeyCode.Backspace,
        KeyCode.Break, KeyCode.C, KeyCode.CapsLock, KeyCode.Caret, KeyCode.Clear, KeyCode.Colon,
        KeyCode.Comma, KeyCode.D, KeyCode.Delete, KeyCode.Dollar, KeyCode.DoubleQuote, KeyCode.DownArrow,
        KeyCode.E, KeyCode.Equals, KeyCode.Escape, KeyCode.Exclaim, KeyCode.F,
        KeyCode.G, KeyCode.Greater, KeyCode.H, KeyCode.Hash, KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.Keypad0,
        KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4, KeyCode.Keypad5, KeyCode.Keypad6, KeyCode.Keypad7,
        KeyCode.Keypad8, KeyCode.Keypad9, KeyCode.KeypadDivide, KeyCode.KeypadEnter, KeyCode.KeypadEquals, KeyCode.KeypadMinus, KeyCode.KeypadMultiply,
        KeyCode.KeypadPeriod, KeyCode.KeypadPlus, KeyCode.L, KeyCode.LeftAlt, KeyCode.LeftArrow, KeyCode.LeftBracket, KeyCode.LeftCommand,
        KeyCode.LeftControl, KeyCode.LeftParen, KeyCode.LeftShift, KeyCode.Less, KeyCode.M, KeyCode.Minus, KeyCode.N, KeyCode.O,
        KeyCode.P, KeyCode.Period, KeyCode.Plus, KeyCode.Q, KeyCode.Question, KeyCode.Quote,
        KeyCode.R, KeyCode.Return, KeyCode.RightAlt, KeyCode.RightArrow, KeyCode.RightBracket, KeyCode.RightCommand,
        KeyCode.RightControl, KeyCode.RightParen, KeyCode.RightShift,
        KeyCode.S, KeyCode.Semicolon, KeyCode.Slash, KeyCode.Space, KeyCode.T, KeyCode.Tab,
        KeyCode.U, KeyCode.Underscore, KeyCode.UpArrow, KeyCode.V, KeyCode.W, KeyCode.X, KeyCode.Y, KeyCode.Z
    };
    /// <summary>
    /// One label per b_keyc entry at the same index. Keypad, left/right and space keys use Japanese
    /// words, and arrows are shown as symbols.
    /// </summary>
    public static string[] b_keys = new string[]{
        "A", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "AltGr", "&",
        "*", "@", "B", "`", "\\", "BackSpace", "Break", "C", "CapsLock", "^", "Clear", ":",
        ",", "D", "Delete", "$", "\"", "↓", "E", "=", "Esc", "!", "F",
        "G", ">", "H", "#", "I", "J", "K", "テンキー0", "テンキー1", "テンキー2", "テンキー3",
        "テンキー4", "テンキー5", "テンキー6", "テンキー7", "テンキー8", "テンキー9",
        "テンキー/", "テンキーEnter", "テンキー=", "テンキー-", "テンキー*", "テンキー.",
        "テンキー+", "L", "左Alt", "←", "[", "左Command", "左Ctrl", "(", "左Shift", "<",
        "M", "-", "N", "O", "P", ".", "+", "Q", "?", "'", "R", "Enter", "右Alt", "→", "]",
        "右Command", "右Ctrl", ")", "右Shift",
        "S", ";", "/", "スペース", "T", "Tab", "U", "_", "↑", "V", "W", "X", "Y", "Z"
    };
    /// <summary>
    /// There is no bounds check, so a number outside the table throws IndexOutOfRangeException. The
    /// same holds for KNumToStr, PNumToKey and PNumToStr.
    /// </summary>
    public KeyCode KNumToKey(int num){
        return b_keyc[num];
    }
    public string KNumToStr(int num){
        return b_keys[num];
    }
    public int KKeyToNum(KeyCode key){
        // Returns -1 for a key not in the table, such as any joystick code.
        int i, n = -1;
        for(i = 0; i < b_keyc.Length; i++){
            if(b_keyc[i] == key){
                n = i;
                break;
            }
        }
        return n;
    }
    public string KKeyToStr(KeyCode key){
        int i;
        // An unlisted key gives an empty string rather than null.
        string str = "";
        for(i = 0; i < b_keyc.Length; i++){
            if(b_keyc[i] == key){
                str = b_keys[i];
                break;
            }
        }
        return str;
    }
    /// <summary>
    /// Matching is exact and case-sensitive: "A" gives 0, while "a" gives -1.
    /// </summary>
    public int KStrToNum(string str){
        int i, n = -1;
        for(i = 0; i < b_keys.Length; i++){
            if(b_keys[i] == str){
                n = i;
                break;
            }
        }
        return n;
    }
    public KeyCode KStrToKey(string str){
        int i;
        // Returns KeyCode.None for a label not in the table.
        KeyCode key = KeyCode.None;
        for(i = 0; i < b_keys.Length; i++){
            if(b_keys[i] == str){
                key = b_keyc[i];
                break;
            }
        }
        return key;
    }

    //ゲームパッドのキーコード
    public static KeyCode[] b_padc = new KeyCode[]{
        KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3, KeyCode.JoystickButton4, KeyCode.JoystickButton5,
        KeyCode.JoystickButton6, KeyCode.JoystickButton7, KeyCode.JoystickButton8, KeyCode.JoystickButton9, KeyCode.JoystickButton10, KeyCode.JoystickButton11,
        KeyCode.JoystickButton12, KeyCode.JoystickButton13, KeyCode.JoystickButton14, KeyCode.JoystickButton15, KeyCode.JoystickButton16, KeyCode.JoystickButton17,
        KeyCode.JoystickButton18, KeyCode.JoystickButton19
    };
    /// <summary>
    /// Two-digit button number plus a word for button, matching b_padc index for index.
    /// </summary>
    public static string[] b_pads = new string[]{
        "00ボタン", "01ボタン", "02ボタン", "03ボタン", "04ボタン", "05ボタン", "06ボタン", "07ボタン", "08ボタン", "09ボタン", "10ボタン", "11ボタン",
        "12ボタン", "13ボタン", "14ボタン", "15ボタン", "16ボタン", "17ボタン", "18ボタン", "19ボタン"
    };
    public KeyCode PNumToKey(int num){
        return b_padc[num];
    }
    public string PNumToStr(int num){
        return b_pads[num];
    }
    /// <summary>
    /// Scans b_padc like KKeyToNum, so keyboard codes give -1.
    /// </summary>
    public int PKeyToNum(KeyCode key){
        int i, n = -1;
        for(i = 0; i < b_padc.Length; i++){
            if(b_padc[i] == key){
                n = i;
                break;
            }
        }
        return n;
    }
    public string PKeyToStr(KeyCode key){
        int i;
        string str = "";
        for(i = 0; i < b_padc.Length; i++){
            if(b_padc[i] == key){
                str = b_pads[i];
                break;
            }
        }
        return str;
    }
    /// <summary>
    /// "05ボタン" gives 5; the label must match exactly, leading zero included.
    /// </summary>
    public int PStrToNum(string str){
        int i, n = -1;
        for(i = 0; i < b_pads.Length; i++){
            if(b_pads[i] == str){
                n = i;
                break;
            }
        }
        return n;
    }
    /// <summary>
    /// Returns KeyCode.None for unknown labels, as KStrToKey does.
    /// </summary>
    public KeyCode PStrToKey(string str){
        int i;
        KeyCode key = KeyCode.None;
        for(i = 0; i < b_pads.Length; i++){
            if(b_pads[i] == str){
                key = b_padc[i];
                break;
            }
        }
        return key;
    }
}
