/*
 * The static constructor calls ResourceStrings.xhr once, before the class is first used.
 */
using ResourceStrings = Resources3.ResourceStrings;

internal class Startup2
{
	static Startup2()
	{
		ResourceStrings.xhr();
	}
}
