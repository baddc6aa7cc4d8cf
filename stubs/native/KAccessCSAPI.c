/* Stand-in for the KAccess SSO client library: there is never an SSO session on this machine,
 * so fnGetToken writes an empty string, and fnLogOut succeeds. */
int fnGetToken(char *token)
{
    token[0] = '\0';
    return 0;
}

int fnLogOut(void) { return 0; }
