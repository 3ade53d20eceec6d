/* Stand-in for the Windows user32.dll function that the game imports (LogoView, VisibleCursor):
   there is no desktop cursor here, so the position is only kept. Built as user32.dll.so. */
static int cursor_x, cursor_y;

__attribute__((visibility("default"))) int SetCursorPos(int x, int y)
{
    cursor_x = x;
    cursor_y = y;
    return 1;
}
