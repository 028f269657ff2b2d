/* Stand-in for the oscilloscope's driver, unitydll_ocsiloscope: the probes' signal is read from a file.
 * OSCILLOSCOPE_INPUT names it (else oscilloscope.raw in the working directory). Its bytes alternate
 * channel 1, channel 2; 128 is 0 V and one step is 0.0768 V; 100,000 samples a second per channel.
 * Only the functions that VirtualDevice calls. Booleans are ints, as .NET passes bool. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static FILE *input;
static char path[4096];
static int channels = 2;

int Connect(void)
{
    const char *name = getenv("OSCILLOSCOPE_INPUT");
    pthread_mutex_lock(&lock);
    if (input) fclose(input);
    snprintf(path, sizeof path, "%s", name && *name ? name : "oscilloscope.raw");
    input = fopen(path, "rb");
    pthread_mutex_unlock(&lock);
    return input != NULL;
}

/* removing the file unplugs the device; a file put in its place is another device, not yet connected */
int isConnected(void)
{
    struct stat opened, named;
    return input != NULL && fstat(fileno(input), &opened) == 0 && stat(path, &named) == 0
        && opened.st_ino == named.st_ino && opened.st_dev == named.st_dev;
}

int setChannel2Enable(int val) { channels = val ? 2 : 1; return 1; }

int getEnabledChanelNumber(void) { return channels; }

int getRequiredBytes(double ms) { return (int)(ms * 100 * channels); }

/* microseconds: 10 us a sample */
double getIndexToTime(int index) { return index * 10.0; }

static int next_byte(void)
{
    int c = fgetc(input);
    if (c == EOF) { rewind(input); c = fgetc(input); }
    return c;
}

/* copies the next bytes, wrapping at the end of the file, and takes as long as those samples span */
int ReadData(unsigned char *data, int length)
{
    int i, c = 0, ok;
    pthread_mutex_lock(&lock);
    ok = isConnected();
    for (i = 0; ok && i < length; i++) {
        c = next_byte();
        if (channels == 1 && c != EOF) next_byte();
        if (c == EOF) ok = 0;
        else data[i] = (unsigned char)c;
    }
    pthread_mutex_unlock(&lock);
    usleep(length / channels * 10);
    return ok;
}
