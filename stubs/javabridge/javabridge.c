/* Stand-in for the device's native bridge libjavabridge (leaderboard and sharing services).
   Each function prints its name and arguments as one line on standard output and returns. */
#include <stdio.h>

void submitScore(int score, const char *scoreText, const char *leaderboard)
{
	printf("submitScore %d \"%s\" \"%s\"\n", score, scoreText, leaderboard);
	fflush(stdout);
}

void submitToFacebook(const char *message)
{
	printf("submitToFacebook \"%s\"\n", message);
	fflush(stdout);
}

void launchOpenFeint(void)
{
	printf("launchOpenFeint\n");
	fflush(stdout);
}
