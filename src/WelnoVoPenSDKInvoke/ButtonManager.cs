/*
 * Builds the press detectors for one pen's four buttons and exposes the ButtonFlags bit each
 * detector tests in the reports passed to it.
 */
using Gardenor.Welnovo;
using WelnoVoPenSDKInvoke;


namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// Spans are given in milliseconds and divided by ClickSpanUnit (8). The shortcut and page
    /// buttons get 75 held reports for single click and long press, and the mouse button gets 25.
    /// The double-click wait is 240/8 = 30 timer ticks, except for the page buttons, whose 1 ms
    /// becomes 0, so their single click fires on the first timer tick.
    /// </summary>
    internal class ButtonManager
    {
        /// <summary>
        /// スキズペンオブジェクトを宣言する
        /// </summary>
        public WelnovoPen welnovoPen = null;
        /// ショートカットボタン
        public CommonButtonPressTypeFactor shortcutButtonClick = null;
        /// マウスボタン
        public MotionPressTypeFactor mouseButtonClick = null;
        /// ページダウンボタン
        public CommonButtonPressTypeFactor pageDownButtonClick = null;
        /// ページアップボタン
        public CommonButtonPressTypeFactor pageUpButtonClick = null;

        /// <summary>
        /// ボタンマネージャーコンストラクタ
        /// </summary>
        /// <param name="pen"></param>
        public ButtonManager(WelnovoPen pen)
        {
            /// <summary>スキズペンオブジェクトを宣言する</summary>
            welnovoPen = pen;
            /// <summary>ショートカットボタンオブジェクトの生成とクリック操作の検出需要を登録</summary>
            shortcutButtonClick = new CommonButtonPressTypeFactor(pen, ShortCutButton, 600, 240, 600);
            /// <summary>マウスボタンオブジェクトの生成とクリック操作の検出需要を登録する</summary>
            mouseButtonClick = new MotionPressTypeFactor(pen, MouseButton, 200, 240, 200);
            /// <summary>ページダウンボタンオブジェクトの生成とクリック操作の検出需要を登録する</summary>
            pageDownButtonClick = new CommonButtonPressTypeFactor(pen, PageDownButton, 600, 1, 600);
            /// <summary>ページアップボタンオブジェクトの生成とクリック操作の検出需要を登録</summary>
            pageUpButtonClick = new CommonButtonPressTypeFactor(pen, PageUpButton, 600, 1, 600);
        }

        /// <summary>ショートカットボタン</summary>
        public static ButtonFlags ShortCutButton = ButtonFlags.ShortcutButton;
        /// <summary>マウスボタン</summary>
        public static ButtonFlags MouseButton = ButtonFlags.MotionButton;
        /// <summary>ページアップボタン</summary>
        public static ButtonFlags PageUpButton = ButtonFlags.KeyUp;
        /// <summary>ページダウンボタン</summary>
        public static ButtonFlags PageDownButton = ButtonFlags.KeyDown;
        /// <summary>消しゴムボタン</summary>
        public static ButtonFlags EraserButton = ButtonFlags.Eraser;
    }
}
