/*
 * The static constructor calls ResourceStrings.xhr once, before the class is first used.
 */
using ResourceStrings = Resources3.ResourceStrings;

internal sealed class Initializer
{
	static Initializer()
	{
		Initialize();
	}

	internal static void Initialize()
	{
		ResourceStrings.xhr();
	}
}
