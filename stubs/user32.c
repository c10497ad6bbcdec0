/* Stand-in for Windows' user32.dll: the cursor position is held here, SetCursorPos moves it and
   GetCursorPos reads it. Built by stubs/Stubs.csproj into libuser32.so, which Mono loads for
   [DllImport("user32.dll")]. */
typedef struct
{
    int x;
    int y;
} POINT;

static POINT cursor;

int GetCursorPos(POINT *point)
{
    *point = cursor;
    return 1;
}

int SetCursorPos(int x, int y)
{
    cursor.x = x;
    cursor.y = y;
    return 1;
}
