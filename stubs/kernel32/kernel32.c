/*
 * Stand-in for the one Windows kernel32 call the report code makes (UnitIniReader.ReadString):
 * GetPrivateProfileString, built into libkernel32.so beside the assemblies, where Mono resolves
 * [DllImport("kernel32")]. On Windows the real kernel32 is used.
 *
 * It copies the value of key in [section] of the INI file, or the default when the file, the
 * section or the key is missing, into the buffer within the size given (always terminated), and
 * returns the number of bytes copied. Backslashes in the path are read as folder separators.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return text;
}

static int copy_out(const char *value, char *buffer, int size)
{
    int len;
    if (size <= 0)
        return 0;
    len = (int)strlen(value);
    if (len > size - 1)
        len = size - 1;
    memcpy(buffer, value, (size_t)len);
    buffer[len] = '\0';
    return len;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file_path)
{
    char path[4096];
    char line[4096];
    char *p;
    FILE *file;
    int in_section = 0;

    snprintf(path, sizeof path, "%s", file_path);
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    file = fopen(path, "r");
    if (file == NULL)
        return copy_out(def ? def : "", buffer, size);
    while (fgets(line, sizeof line, file) != NULL)
    {
        char *text = trim(line);
        if (strncmp(text, "\xEF\xBB\xBF", 3) == 0)
            text = trim(text + 3);
        if (*text == '[')
        {
            char *close = strchr(text, ']');
            if (close != NULL)
                *close = '\0';
            in_section = strcasecmp(trim(text + 1), section) == 0;
        }
        else if (in_section && (p = strchr(text, '=')) != NULL)
        {
            *p = '\0';
            if (strcasecmp(trim(text), key) == 0)
            {
                int len = copy_out(trim(p + 1), buffer, size);
                fclose(file);
                return len;
            }
        }
    }
    fclose(file);
    return copy_out(def ? def : "", buffer, size);
}
