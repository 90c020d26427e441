/*
 * Stand-in for the user32.dll and Shcore.dll functions that the main program declares
 * (DPI awareness, monitors, window DCs, SendMessage), for running it on Mono away from
 * Windows. Built by 001_App/App.csproj into libuser32.so and libShcore.so beside App.exe.
 * Plain answers: 96 dpi, one monitor the size of the X screen, no window DC, 0 from SendMessage.
 */
#include <stdint.h>
#include <string.h>
#include <dlfcn.h>

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint32_t cbSize; RECT rcMonitor; RECT rcWork; uint32_t dwFlags; } MONITORINFO;
typedef int (*MONITORENUMPROC)(intptr_t monitor, intptr_t hdc, RECT *rect, intptr_t data);

/* The awareness contexts are the handles -1 (unaware) to -5; a program without a manifest is unaware. */
static __thread intptr_t thread_context = -1;

/* The size of the default X screen, or 1024 x 768 when no display can be opened. */
static void screen_rect(RECT *rect)
{
	int width = 1024, height = 768;
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	if (x11) {
		void *(*open_display)(const char *) = (void *(*)(const char *))dlsym(x11, "XOpenDisplay");
		int (*default_screen)(void *) = (int (*)(void *))dlsym(x11, "XDefaultScreen");
		int (*display_width)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayWidth");
		int (*display_height)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayHeight");
		int (*close_display)(void *) = (int (*)(void *))dlsym(x11, "XCloseDisplay");
		void *display = open_display ? open_display(NULL) : NULL;
		if (display) {
			int screen = default_screen(display);
			width = display_width(display, screen);
			height = display_height(display, screen);
			close_display(display);
		}
	}
	rect->left = 0;
	rect->top = 0;
	rect->right = width;
	rect->bottom = height;
}

/* Shcore */
int32_t SetProcessDpiAwareness(int32_t value) { return 0; }

uint32_t GetDpiForMonitor(intptr_t monitor, int32_t type, uint32_t *dpi_x, uint32_t *dpi_y)
{
	*dpi_x = 96;
	*dpi_y = 96;
	return 0;
}

/* user32: DPI awareness */
intptr_t GetDpiAwarenessContextForProcess(intptr_t process) { return -1; }
int32_t SetProcessDpiAwarenessContext(int32_t value) { return 1; }
intptr_t GetThreadDpiAwarenessContext(void) { return thread_context; }

intptr_t SetThreadDpiAwarenessContext(intptr_t context)
{
	intptr_t old = thread_context;
	thread_context = context;
	return old;
}

int32_t GetAwarenessFromDpiAwarenessContext(intptr_t context)
{
	switch (context) {
	case -2: return 1;
	case -3: case -4: return 2;
	case -1: case -5: return 0;
	default: return -1;
	}
}

int32_t AreDpiAwarenessContextsEqual(intptr_t a, intptr_t b) { return a == b; }

/* user32: monitors, one monitor with the handle 1 */
int32_t GetMonitorInfo(intptr_t monitor, MONITORINFO *info)
{
	screen_rect(&info->rcMonitor);
	info->rcWork = info->rcMonitor;
	info->dwFlags = 1;
	return 1;
}

int32_t EnumDisplayMonitors(intptr_t hdc, intptr_t clip, MONITORENUMPROC callback, intptr_t data)
{
	RECT rect;
	screen_rect(&rect);
	callback(1, hdc, &rect, data);
	return 1;
}

/* user32: windows */
intptr_t SendMessage(intptr_t hwnd, int32_t msg, intptr_t wparam, void *lparam) { return 0; }
int32_t SetForegroundWindow(int32_t hwnd) { return 0; }

int32_t GetWindowRect(intptr_t hwnd, RECT *rect)
{
	memset(rect, 0, sizeof(RECT));
	return 0;
}

intptr_t GetWindowDC(intptr_t hwnd) { return 0; }
int32_t ReleaseDC(intptr_t hwnd, intptr_t hdc) { return 0; }
