/// <summary>
/// 共通定数
/// </summary>
public static class ToolKit2023
{
    public static class Const
    {
        public static class ControlTarget
        {
            /// <summary>
            /// The side number InputEX reads the player's input from.
            /// </summary>
            public const int PLAYER = 0;
        }
    }
}
