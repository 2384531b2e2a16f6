/*
 * Stand-in for the one Windows API function that MPx2LogView's IniFileReader calls through
 * [DllImport("kernel32")]: GetPrivateProfileString, kernel32's reader of INI files. Linux has no
 * kernel32; Mono loads this library, built as libkernel32.so beside the assemblies, in its place.
 *
 * It finds the key in the named section of the file (names compared without case, values
 * trimmed) and copies its value, or the default when the file, section or key is missing, into
 * the buffer within size characters. It returns the number of characters copied.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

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

static int copy(const char *value, char *result, int size)
{
	int length;

	if (result == NULL || size <= 0)
		return 0;
	length = (int)strlen(value);
	if (length > size - 1)
		length = size - 1;
	memcpy(result, value, length);
	result[length] = '\0';
	return length;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
			    char *result, int size, const char *fileName)
{
	char line[1024];
	char *path, *p, *name, *equals;
	int inSection = 0, copied = -1;
	FILE *file;

	if (defaultValue == NULL)
		defaultValue = "";
	if (section == NULL || key == NULL || fileName == NULL)
		return copy(defaultValue, result, size);

	/* the callers join the folder and the file name with a backslash */
	path = strdup(fileName);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	file = fopen(path, "r");
	free(path);
	if (file == NULL)
		return copy(defaultValue, result, size);

	while (copied < 0 && fgets(line, sizeof line, file) != NULL) {
		name = trim(line);
		if (*name == '[') {
			p = strchr(name, ']');
			if (p != NULL)
				*p = '\0';
			inSection = strcasecmp(trim(name + 1), section) == 0;
		} else if (inSection && (equals = strchr(name, '=')) != NULL) {
			*equals = '\0';
			if (strcasecmp(trim(name), key) == 0)
				copied = copy(trim(equals + 1), result, size);
		}
	}
	fclose(file);
	return copied >= 0 ? copied : copy(defaultValue, result, size);
}
