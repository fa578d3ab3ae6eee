/*
 * Stand-in for DbLCIF.dll, the DbLogin client library that SyriRia.DbLoginIf imports. No DbLogin
 * server can be had here, so this library is the server too: it keeps the users in the small text
 * file it ships, dblcif_users.txt, found next to this library (or at $DBLCIF_USERS). Changes
 * (password, default environment, language) are written back to that file. A session id (SID)
 * is kept in dblcif_sessions.txt beside it while the session lasts, so another process can log on
 * with it. Only the entry points the program reaches are exported.
 *
 * Users file: one record a line, fields separated by '|', '#' starts a comment line.
 *   rules|MinLength=<n>;MinGroups=<n>           password rules (groups: lower, upper, digit, other)
 *   server|<environment or *>|<application>|<host>|<port>
 *   user|<name>|<password>|<forename>|<surname>|<default environment>
 *   env|<user>|<environment>|<language>         language "" = the Windows default
 *   field|<user>|<name>|<value>                 DbCSGetCurUserField
 *   appfield|<user>|<environment>|<application>|<name>|<value>   DbCSGetCurUserFieldEx
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <netdb.h>
#include <stdarg.h>
#include <pwd.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAXLINES 512
#define MAXLINE 1024
#define MAXFIELDS 8
#define SERVER_VERSION 2

/* error codes as SyriRia.DbLoginIf.errorCode */
enum { ERR_OK = 0, ERR_INVALID_PARAM = 2, ERR_USER_NOT_FOUND = 6, ERR_CANNOT_RESOLVE_HOST = 9,
	ERR_NOT_CONNECTED = 12, ERR_BUF_TO_SMALL = 13, ERR_CANNOT_OPEN_FILE = 14, ERR_WRITING_FILE = 15,
	ERR_ENV_NOT_FOUND = 17, ERR_APP_NOT_FOUND = 18, ERR_PARAM_NOT_FOUND = 19, ERR_NOT_LOGGED_ON = 29,
	ERR_AUTH_FAILED = 32, ERR_CANNOT_GET_USERNAME = 33, ERR_CID_NOT_SET = 35, ERR_PW_INVALID = 0x34,
	ERR_PW_LENGTH = 0x35, ERR_PW_GROUP_COUNT = 0x36 };
/* allowed connection types: AD token (the process owner) and internal users; no AD directory here */
enum { AA_ADTOKEN = 2, AA_INTERNAL = 16 };

static char g_path[4096];
static char *g_lines[MAXLINES];
static int g_nlines;
static int g_started, g_connected, g_cidset;
static char g_user[128], g_pw[128], g_env[128], g_sid[64];
static char g_xml[32768];

/* splits a copy of line into fields; missing fields read as "" */
static int split(const char *line, char *buf, char **f)
{
	int n = 1, i;
	char *p;
	snprintf(buf, MAXLINE, "%s", line);
	for (i = 0; i < MAXFIELDS; i++)
		f[i] = "";
	f[0] = buf;
	for (p = buf; *p && n < MAXFIELDS; p++)
		if (*p == '|') {
			*p = 0;
			f[n++] = p + 1;
		}
	return n;
}

/* index of the first record of that kind whose leading keys match (case-insensitive, "*" = any) */
static int find(char **f, char *buf, const char *kind, const char *k1, const char *k2, const char *k3, const char *k4)
{
	const char *k[4] = { k1, k2, k3, k4 };
	int i, j;
	for (i = 0; i < g_nlines; i++) {
		split(g_lines[i], buf, f);
		if (strcmp(f[0], kind) != 0)
			continue;
		for (j = 0; j < 4 && k[j]; j++)
			if (strcasecmp(f[j + 1], k[j]) != 0 && strcmp(f[j + 1], "*") != 0)
				break;
		if (j == 4 || !k[j])
			return i;
	}
	return -1;
}

static void sibling_path(char *out, size_t len, const char *name)
{
	const char *slash = strrchr(g_path, '/');
	int dirlen = slash ? (int)(slash - g_path) : 1;
	snprintf(out, len, "%.*s/%s", dirlen, slash ? g_path : ".", name);
}

static void unload(void)
{
	while (g_nlines > 0)
		free(g_lines[--g_nlines]);
}

static int load(void)
{
	char line[MAXLINE];
	const char *env = getenv("DBLCIF_USERS");
	Dl_info info;
	FILE *fp;

	if (env && *env)
		snprintf(g_path, sizeof g_path, "%s", env);
	else if (dladdr((void *)load, &info) && info.dli_fname && strchr(info.dli_fname, '/')) {
		snprintf(g_path, sizeof g_path, "%s", info.dli_fname);
		sibling_path(line, sizeof line, "dblcif_users.txt");
		snprintf(g_path, sizeof g_path, "%s", line);
	} else
		snprintf(g_path, sizeof g_path, "dblcif_users.txt");
	unload();
	if (!(fp = fopen(g_path, "r")))
		return ERR_CANNOT_OPEN_FILE;
	while (g_nlines < MAXLINES && fgets(line, sizeof line, fp)) {
		line[strcspn(line, "\r\n")] = 0;
		g_lines[g_nlines++] = strdup(line);
	}
	fclose(fp);
	return ERR_OK;
}

static int save(void)
{
	FILE *fp = fopen(g_path, "w");
	int i;
	if (!fp)
		return ERR_WRITING_FILE;
	for (i = 0; i < g_nlines; i++)
		fprintf(fp, "%s\n", g_lines[i]);
	return fclose(fp) == 0 ? ERR_OK : ERR_WRITING_FILE;
}

static int set_line(int idx, char **f, int nfields)
{
	char line[MAXLINE];
	int i, n = 0;
	for (i = 0; i < nfields; i++)
		n += snprintf(line + n, sizeof line - n, i ? "|%s" : "%s", f[i]);
	free(g_lines[idx]);
	g_lines[idx] = strdup(line);
	return save();
}

/* copies s into a caller buffer whose size is in *len; too small: the size needed goes back */
static int put(char *buf, int *len, const char *s)
{
	int need = (int)strlen(s) + 1;
	if (!buf || !len || *len < need) {
		if (len)
			*len = need;
		return ERR_BUF_TO_SMALL;
	}
	memcpy(buf, s, need);
	*len = need;
	return ERR_OK;
}

static int putn(unsigned char *buf, int len, const char *s)
{
	return put((char *)buf, &len, s);
}

static int ready(void)
{
	if (!g_started || !g_connected)
		return ERR_NOT_CONNECTED;
	return g_cidset ? ERR_OK : ERR_CID_NOT_SET;
}

static int loggedon(void)
{
	int ret = ready();
	if (ret == ERR_OK && !g_user[0])
		ret = ERR_NOT_LOGGED_ON;
	return ret;
}

static void sessions(const char *drop_sid, const char *add_line)
{
	char path[4096], line[MAXLINE], *keep[MAXLINES];
	int n = 0, i;
	FILE *fp;
	sibling_path(path, sizeof path, "dblcif_sessions.txt");
	if ((fp = fopen(path, "r"))) {
		while (n < MAXLINES && fgets(line, sizeof line, fp))
			if (!drop_sid || strncmp(line, drop_sid, strlen(drop_sid)) != 0 || line[strlen(drop_sid)] != '|')
				keep[n++] = strdup(line);
		fclose(fp);
	}
	if ((fp = fopen(path, "w"))) {
		for (i = 0; i < n; i++)
			fputs(keep[i], fp);
		if (add_line)
			fprintf(fp, "%s\n", add_line);
		fclose(fp);
	}
	for (i = 0; i < n; i++)
		free(keep[i]);
}

static void logoff(void)
{
	if (g_sid[0])
		sessions(g_sid, NULL);
	g_user[0] = g_pw[0] = g_env[0] = g_sid[0] = 0;
}

/* makes the user of that users-file record the current one, with a new SID */
static int logon_record(char **f, const char *pw)
{
	char buf[MAXLINE], *e[MAXFIELDS], line[MAXLINE];
	unsigned char rnd[16];
	FILE *fp;
	int i;

	logoff();
	snprintf(g_user, sizeof g_user, "%s", f[1]);
	snprintf(g_pw, sizeof g_pw, "%s", pw);
	snprintf(g_env, sizeof g_env, "%s", f[5]);
	if (!g_env[0] && find(e, buf, "env", g_user, NULL, NULL, NULL) >= 0)
		snprintf(g_env, sizeof g_env, "%s", e[2]);
	if (!(fp = fopen("/dev/urandom", "rb")) || fread(rnd, 1, sizeof rnd, fp) != sizeof rnd)
		for (i = 0; i < 16; i++)
			rnd[i] = (unsigned char)rand();
	if (fp)
		fclose(fp);
	for (i = 0; i < 16; i++)
		sprintf(g_sid + 2 * i, "%02X", rnd[i]);
	snprintf(line, sizeof line, "%s|%s", g_sid, g_user);
	sessions(NULL, line);
	return ERR_OK;
}

static int groups(const char *pw)
{
	int lower = 0, upper = 0, digit = 0, other = 0;
	for (; *pw; pw++) {
		if (islower((unsigned char)*pw)) lower = 1;
		else if (isupper((unsigned char)*pw)) upper = 1;
		else if (isdigit((unsigned char)*pw)) digit = 1;
		else other = 1;
	}
	return lower + upper + digit + other;
}

static int rule(const char *rules, const char *name)
{
	const char *p = rules ? strstr(rules, name) : NULL;
	return p ? atoi(p + strlen(name)) : 0;
}

static const char *cur_rules(void)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	static char rules[MAXLINE];
	rules[0] = 0;
	if (find(f, buf, "rules", NULL, NULL, NULL, NULL) >= 0)
		snprintf(rules, sizeof rules, "%s", f[1]);
	return rules;
}

static void xml_add(const char *fmt, ...)
{
	size_t n = strlen(g_xml);
	va_list ap;
	va_start(ap, fmt);
	vsnprintf(g_xml + n, sizeof g_xml - n, fmt, ap);
	va_end(ap);
}

static void xml_text(const char *s)
{
	for (; *s; s++)
		xml_add(*s == '&' ? "&amp;" : *s == '<' ? "&lt;" : *s == '>' ? "&gt;" : "%c", *s);
}

EXPORT int StartIF(void)
{
	int ret;
	g_connected = g_cidset = 0;
	g_user[0] = g_pw[0] = g_env[0] = g_sid[0] = 0;
	ret = load();
	g_started = (ret == ERR_OK);
	return ret;
}

EXPORT int StopIF(void)
{
	unload();
	g_started = g_connected = g_cidset = 0;
	return ERR_OK;
}

EXPORT int ConnectToDbLoginServer(const char *server, const char *port)
{
	struct addrinfo *ai = NULL;
	char *end;
	if (!g_started)
		return ERR_NOT_CONNECTED;
	if (!server || !port || strtol(port, &end, 10) <= 0 || *end)
		return ERR_INVALID_PARAM;
	if (getaddrinfo(server, NULL, NULL, &ai) != 0)
		return ERR_CANNOT_RESOLVE_HOST;
	freeaddrinfo(ai);
	g_connected = 1;
	return ERR_OK;
}

EXPORT int DisconnectFromDbLoginServer(void)
{
	logoff();
	g_connected = g_cidset = 0;
	return ERR_OK;
}

EXPORT int SetClientID(unsigned int cid, unsigned int key)
{
	if (!g_started || !g_connected)
		return ERR_NOT_CONNECTED;
	g_cidset = 1;
	return ERR_OK;
}

EXPORT int DbCSGetServerVer(void)
{
	return (g_started && g_connected) ? SERVER_VERSION : 0;
}

EXPORT int GetAllowedConnectionTypes(void)
{
	return AA_ADTOKEN | AA_INTERNAL;
}

EXPORT int DbCSInternalLogon(const char *user, const char *pw)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = ready();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "user", user, NULL, NULL, NULL) < 0)
		return ERR_USER_NOT_FOUND;
	if (strcmp(f[2], pw) != 0)
		return ERR_AUTH_FAILED;
	return logon_record(f, pw);
}

/* the AD token is the owner of this process, logged on without a password */
EXPORT int DbCSADTokenLogon(void)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	struct passwd *pwd = getpwuid(geteuid());
	int ret = ready();
	if (ret != ERR_OK)
		return ret;
	if (!pwd)
		return ERR_CANNOT_GET_USERNAME;
	if (find(f, buf, "user", pwd->pw_name, NULL, NULL, NULL) < 0)
		return ERR_USER_NOT_FOUND;
	return logon_record(f, "");
}

EXPORT int DbCSSIDStrLogon(const char *sid)
{
	char path[4096], line[MAXLINE], buf[MAXLINE], *f[MAXFIELDS];
	FILE *fp;
	int ret = ready();
	if (ret != ERR_OK)
		return ret;
	sibling_path(path, sizeof path, "dblcif_sessions.txt");
	if (!sid || !*sid || !(fp = fopen(path, "r")))
		return ERR_AUTH_FAILED;
	ret = ERR_AUTH_FAILED;
	while (ret != ERR_OK && fgets(line, sizeof line, fp)) {
		line[strcspn(line, "\r\n")] = 0;
		split(line, buf, f);
		if (strcmp(f[0], sid) == 0)
			ret = ERR_OK;
	}
	fclose(fp);
	if (ret != ERR_OK)
		return ret;
	snprintf(line, sizeof line, "%s", f[1]);
	if (find(f, buf, "user", line, NULL, NULL, NULL) < 0)
		return ERR_USER_NOT_FOUND;
	if (strcmp(g_sid, sid) != 0)	/* the session goes on under the SID it was given */
		logoff();
	snprintf(g_user, sizeof g_user, "%s", f[1]);
	snprintf(g_env, sizeof g_env, "%s", f[5]);
	snprintf(g_sid, sizeof g_sid, "%s", sid);
	return ERR_OK;
}

EXPORT int DbCSLogoff(void)
{
	int ret = loggedon();
	logoff();
	return ret;
}

EXPORT int GetSIDStr(char *buf, int buflen)
{
	int ret = loggedon();
	return ret != ERR_OK ? ret : putn((unsigned char *)buf, buflen, g_sid);
}

EXPORT int DbCSIsGuestUser(void)
{
	return strcasecmp(g_user, "guest") == 0;
}

EXPORT int DbCSGetCurUserDetails(unsigned char *user, int ulen, unsigned char *fore, int flen, unsigned char *sur, int slen)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	find(f, buf, "user", g_user, NULL, NULL, NULL);
	if ((ret = putn(user, ulen, g_user)) != ERR_OK || (ret = putn(fore, flen, f[3])) != ERR_OK)
		return ret;
	return putn(sur, slen, f[4]);
}

EXPORT int DbCSGetCurUserField(const char *field, unsigned char *out, int len)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "field", g_user, field, NULL, NULL) < 0)
		return ERR_PARAM_NOT_FOUND;
	return putn(out, len, f[3]);
}

EXPORT int DbCSGetCurUserFieldEx(const char *env, const char *app, const char *field, unsigned char *out, int len)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "env", g_user, env, NULL, NULL) < 0)
		return ERR_ENV_NOT_FOUND;
	if (find(f, buf, "appfield", g_user, env, app, NULL) < 0)
		return ERR_APP_NOT_FOUND;
	if (find(f, buf, "appfield", g_user, env, app, field) < 0)
		return ERR_PARAM_NOT_FOUND;
	return putn(out, len, f[5]);
}

EXPORT int DbCSGetCurEnvironment(char *out, int *len)
{
	int ret = loggedon();
	return ret != ERR_OK ? ret : put(out, len, g_env);
}

EXPORT int DbCSSetCurEnvironment(const char *env)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "env", g_user, env, NULL, NULL) < 0)
		return ERR_ENV_NOT_FOUND;
	snprintf(g_env, sizeof g_env, "%s", f[2]);
	return ERR_OK;
}

EXPORT int DbCSGetCurUserDefaultEnvironment(char *out, int *len)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	find(f, buf, "user", g_user, NULL, NULL, NULL);
	return put(out, len, f[5]);
}

EXPORT int DbCSSetCurUserDefaultEnvironment(const char *env)
{
	char buf[MAXLINE], *f[MAXFIELDS], name[128];
	int idx, ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "env", g_user, env, NULL, NULL) < 0)
		return ERR_ENV_NOT_FOUND;
	snprintf(name, sizeof name, "%s", f[2]);
	idx = find(f, buf, "user", g_user, NULL, NULL, NULL);
	f[5] = name;
	return set_line(idx, f, 6);
}

EXPORT int DbCSGetCurUserLanguage(const char *env, char *out, int *len)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "env", g_user, env, NULL, NULL) < 0)
		return ERR_ENV_NOT_FOUND;
	return put(out, len, f[3]);
}

EXPORT int DbCSSetCurUserLanguage(const char *env, const char *lang)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int idx, ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if ((idx = find(f, buf, "env", g_user, env, NULL, NULL)) < 0)
		return ERR_ENV_NOT_FOUND;
	f[3] = (char *)lang;
	return set_line(idx, f, 4);
}

/* <USER><NAME/><USERDATA><env><application><field>value</field>...</application></env></USERDATA></USER> */
EXPORT int DbCSGetUserXML(const char *user, unsigned char *out, int *len)
{
	char buf[MAXLINE], *f[MAXFIELDS], ebuf[MAXLINE], *e[MAXFIELDS], abuf[MAXLINE], *a[MAXFIELDS], name[128];
	int i, j, k, ret = loggedon();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "user", user, NULL, NULL, NULL) < 0)
		return ERR_USER_NOT_FOUND;
	snprintf(name, sizeof name, "%s", f[1]);
	g_xml[0] = 0;
	xml_add("<USER><NAME>");
	xml_text(name);
	xml_add("</NAME><USERDATA>");
	for (i = 0; i < g_nlines; i++) {
		split(g_lines[i], ebuf, e);
		if (strcmp(e[0], "env") != 0 || strcasecmp(e[1], name) != 0)
			continue;
		xml_add("<%s>", e[2]);
		for (j = 0; j < g_nlines; j++) {	/* each application once, at its first field */
			split(g_lines[j], abuf, a);
			if (strcmp(a[0], "appfield") != 0 || strcasecmp(a[1], name) != 0 || strcasecmp(a[2], e[2]) != 0
					|| find(f, buf, "appfield", name, e[2], a[3], NULL) != j)
				continue;
			xml_add("<%s>", a[3]);
			for (k = j; k < g_nlines; k++) {
				split(g_lines[k], buf, f);
				if (strcmp(f[0], "appfield") != 0 || strcasecmp(f[1], name) != 0 || strcasecmp(f[2], e[2]) != 0 || strcasecmp(f[3], a[3]) != 0)
					continue;
				xml_add("<%s>", f[4]);
				xml_text(f[5]);
				xml_add("</%s>", f[4]);
			}
			xml_add("</%s>", a[3]);
		}
		xml_add("</%s>", e[2]);
	}
	xml_add("</USERDATA></USER>");
	return put((char *)out, len, g_xml);
}

EXPORT int GetCurrentPassword(char *out, int *len)
{
	int ret = loggedon();
	return ret != ERR_OK ? ret : put(out, len, g_pw);
}

EXPORT int DbCSGetPWRules(char *out, int *len)
{
	int ret = ready();
	return ret != ERR_OK ? ret : put(out, len, cur_rules());
}

EXPORT int GetPWMinLength(const char *rules)
{
	return rule(rules, "MinLength=");
}

/* logs on with the old password and sets the new one, which must keep the password rules */
EXPORT int DbCSInternalLogonWithChange(const char *user, const char *oldpw, const char *newpw)
{
	char buf[MAXLINE], *f[MAXFIELDS], rules[MAXLINE];
	int idx, ret = ready();
	if (ret != ERR_OK)
		return ret;
	if ((idx = find(f, buf, "user", user, NULL, NULL, NULL)) < 0)
		return ERR_USER_NOT_FOUND;
	if (strcmp(f[2], oldpw) != 0)
		return ERR_AUTH_FAILED;
	snprintf(rules, sizeof rules, "%s", cur_rules());
	if (strcmp(oldpw, newpw) == 0)
		return ERR_PW_INVALID;
	if ((int)strlen(newpw) < rule(rules, "MinLength="))
		return ERR_PW_LENGTH;
	if (groups(newpw) < rule(rules, "MinGroups="))
		return ERR_PW_GROUP_COUNT;
	f[2] = (char *)newpw;
	if ((ret = set_line(idx, f, 6)) != ERR_OK)
		return ret;
	find(f, buf, "user", user, NULL, NULL, NULL);
	return logon_record(f, newpw);
}

/* host of the server for that application; its port goes back through *len */
EXPORT int DbCSFindServer(const char *env, const char *app, const char *tags, char *out, int *len)
{
	char buf[MAXLINE], *f[MAXFIELDS];
	int ret = ready();
	if (ret != ERR_OK)
		return ret;
	if (find(f, buf, "server", env, app, NULL, NULL) < 0)
		return ERR_APP_NOT_FOUND;
	if ((ret = put(out, len, f[3])) == ERR_OK)
		*len = atoi(f[4]);
	return ret;
}
