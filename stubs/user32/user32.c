/* Stands in for the Windows window API (user32.dll), which this machine doesn't have: Mono loads it as
   libuser32.so beside the program. No window is active, so the program's window title is left alone. */
void *GetActiveWindow(void)
{
    return 0;
}
