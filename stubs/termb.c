/* Stand-in for termb.dll, the ID card reader's driver: no reader is here. Each function returns 1 on
   success and 0 on failure. The card on the reader is the folder card/ in the current directory. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

static int open_port;

static int copy(const char *from, const char *to)
{
    char buf[4096];
    size_t n;
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    while (out && (n = fread(buf, 1, sizeof buf, in)) > 0)
        fwrite(buf, 1, n, out);
    if (out)
        fclose(out);
    if (in)
        fclose(in);
    return out != NULL;
}

int InitComm(int port)
{
    open_port = (port >= 1 && port <= 16) || (port >= 1001 && port <= 1016);
    return open_port;
}

int CloseComm(void)
{
    open_port = 0;
    return 1;
}

int Authenticate(void)
{
    return open_port && access("card", F_OK) == 0;
}

/* The text goes to wz.txt in the current directory, the photo to ZP.bmp beside this library. */
int Read_Content(int active)
{
    Dl_info self;
    char photo[4096], *slash;
    if (!open_port || !copy("card/wz.txt", "wz.txt"))
        return 0;
    if (dladdr((void *)Read_Content, &self) && (slash = strrchr(self.dli_fname, '/')))
    {
        snprintf(photo, sizeof photo, "%.*sZP.bmp", (int)(slash + 1 - self.dli_fname), self.dli_fname);
        copy("card/ZP.bmp", photo);
    }
    return 1;
}
