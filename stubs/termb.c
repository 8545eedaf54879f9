/* Stand-in for termb.dll, the ID card reader's vendor driver: no reader is here.
   The card lying on the reader is the folder card/ in the current directory.
   Each function returns 1 on success and 0 on failure, as the driver does. */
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
    FILE *in = fopen(from, "rb"), *out;
    if (!in)
        return 0;
    out = fopen(to, "wb");
    if (out)
    {
        while ((n = fread(buf, 1, sizeof buf, in)) > 0)
            fwrite(buf, 1, n, out);
        fclose(out);
    }
    fclose(in);
    return out != NULL;
}

/* Ports 1-16 are serial, 1001-1016 USB. */
int InitComm(int port)
{
    open_port = (port >= 1 && port <= 16) || (port >= 1001 && port <= 1016) ? port : 0;
    return open_port != 0;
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

/* Writes the card's text as wz.txt in the current directory, and its photo as ZP.bmp
   beside this library, which is the application's base folder. */
int Read_Content(int active)
{
    Dl_info self;
    char photo[4096], *slash;
    if (!open_port || !copy("card/wz.txt", "wz.txt"))
        return 0;
    if (dladdr((void *)Read_Content, &self) && self.dli_fname)
    {
        snprintf(photo, sizeof photo - 7, "%s", self.dli_fname);
        slash = strrchr(photo, '/');
        strcpy(slash ? slash + 1 : photo, "ZP.bmp");
        copy("card/ZP.bmp", photo);
    }
    return 1;
}
