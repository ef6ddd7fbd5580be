/* Stand-in for RegInfo.dll, the licence store that LicenseManager asks when the service cannot
 * answer. It always refuses: the application is never registered, no trial days remain, and every
 * serial is turned down. */
int AppIsRegistered(void) { return 0; }
unsigned int AppRemainingDays(void) { return 0; }
int AppSetSerial(const char *serial) { (void)serial; return 0; }
