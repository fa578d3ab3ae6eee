/*
 * Stand-in for dbmapi.dll (the mail helper the client calls through MailSend, Form1.cs).
 * There is no mail system here: each call writes one message file (sender name, address,
 * subject, message text and the attached file list) into an outbox folder, taken from the
 * environment variable DBMAPI_OUTBOX, else $HOME/dbmapi_outbox. Returns 0 when the message is
 * written; -1 when the outbox cannot be written; -2 when the file list does not hold numfiles
 * names or a named file does not exist.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/stat.h>

static const char *field(const char *s) { return s ? s : ""; }

int MailSend(const char *name, const char *address, const char *subject, const char *message,
	const char *files, int numfiles)
{
	static int seq = 0;
	char dir[1024], path[1200], line[1024];
	const char *p, *e, *env = getenv("DBMAPI_OUTBOX");
	struct stat st;
	FILE *f;
	int count = 0;
	size_t n;

	/* check the file list first: numfiles names, one a line, each an existing file */
	for (p = field(files); *p; p = e) {
		e = strchr(p, '\n');
		if (!e)
			e = p + strlen(p);
		n = (size_t)(e - p);
		if (n > 0 && p[n - 1] == '\r')
			n--;
		if (*e)
			e++;
		if (n == 0)
			continue;
		if (n >= sizeof(line))
			return -2;
		memcpy(line, p, n);
		line[n] = 0;
		if (stat(line, &st) != 0)
			return -2;
		count++;
	}
	if (count != numfiles)
		return -2;

	if (env && *env)
		snprintf(dir, sizeof(dir), "%s", env);
	else
		snprintf(dir, sizeof(dir), "%s/dbmapi_outbox", field(getenv("HOME")));
	mkdir(dir, 0755);
	snprintf(path, sizeof(path), "%s/mail_%ld_%d_%d.txt", dir, (long)time(NULL), (int)getpid(), ++seq);
	f = fopen(path, "w");
	if (!f)
		return -1;
	fprintf(f, "From: %s\nTo: %s\nSubject: %s\nFiles: %d\n", field(name), field(address), field(subject), numfiles);
	for (p = field(files); *p; p = e) {
		e = strchr(p, '\n');
		if (!e)
			e = p + strlen(p);
		n = (size_t)(e - p);
		if (n > 0 && p[n - 1] == '\r')
			n--;
		if (n > 0)
			fprintf(f, "Attach: %.*s\n", (int)n, p);
		if (*e)
			e++;
	}
	fprintf(f, "\n%s\n", field(message));
	if (fclose(f) != 0)
		return -1;
	return 0;
}
