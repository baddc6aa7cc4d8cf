/* Stand-in for the ELMETRO certificate module: C_InitPwd clears the remembered certificate
 * password; there is none here, so it only answers a null pointer. */
#include <stddef.h>

void *C_InitPwd(void) { return NULL; }
