/* Stand-in for the Windows display calls of user32 and gdi32.
   Built as libuser32.so and libgdi32.so; LOGPIXELSX (88) answers the DPI in the environment variable LOGPIXELSX, 96 when unset. */
#include <stdlib.h>

void *GetDesktopWindow( void ) { return (void *)1; }
void *GetDC( void *hWnd ) { return hWnd; }
void *GetWindowDC( void *hWnd ) { return hWnd; }
int ReleaseDC( void *hWnd, void *hdc ) { return 1; }

int GetDeviceCaps( void *hdc, int index )
{
	const char *dpi = getenv( "LOGPIXELSX" );
	return index == 88 && dpi != NULL ? atoi( dpi ) : 96;
}
