/* Stand-in for the Windows calls the program imports from kernel32.dll (Beep,
 * SetThreadExecutionState) and user32.dll (SendMessage, PostThreadMessage), for running under
 * Mono. Built as libwinhost.so by VLink.csproj; App.config maps both dlls to it. */
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

#define ES_CONTINUOUS 0x80000000u

static uint32_t execution_state = ES_CONTINUOUS;

/* Rings the terminal bell and, like Beep, returns after the duration. */
int Beep(int freq, int duration)
{
    (void)freq;
    fputc('\a', stderr);
    usleep((useconds_t)duration * 1000);
    return 1;
}

/* Returns the previous state; only a call with ES_CONTINUOUS changes the stored state. */
uint32_t SetThreadExecutionState(uint32_t flags)
{
    uint32_t prev = execution_state;
    if (flags & ES_CONTINUOUS)
        execution_state = flags;
    return prev;
}

/* No window system messages here: nothing is sent or posted. */
intptr_t SendMessage(void *hWnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
    return 0;
}

int PostThreadMessage(int threadId, uint32_t msg, void *wParam, void *lParam)
{
    return 0;
}
