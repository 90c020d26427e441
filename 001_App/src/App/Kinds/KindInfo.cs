/*
 * Holds a fixed registry of seven KindInfo objects, one per listed Kind value, built once by the
 * static constructor and then read through FromKind or AllKinds. Each entry pairs its Kind with a
 * name loaded from ResourceStrings and a BitArray of flags set by the instance constructor. The
 * group predicates classify an entry by switching on its stored Kind, independent of the flags.
 */
namespace App.Kinds;

using System;
using System.Collections;
using System.Collections.Generic;
using Bootstrap;
using LicenceTypeCodes;
using Metadata;
using Resources3;

internal class KindInfo
{
    /// <summary>
    /// Filled once in the static constructor and never changed afterwards, so every lookup for the
    /// same Kind returns the same instance.
    /// </summary>
    private static readonly Dictionary<Kind, KindInfo> kinds;

    private readonly Kind kind;

    private readonly string name;

    /// <summary>
    /// Each index marks one property of the kind; which indexes are set depends only on the Kind
    /// passed to the constructor.
    /// </summary>
    private readonly BitArray flags;

    private KindInfo(Kind kind)
    {
        InitGuard.EnsureInitialized();
        // The length is the name count of the enum behind the runtime type handle; it must be at
        // least seven, since index 6 is set below, or the indexer throws
        // ArgumentOutOfRangeException.
        flags = new BitArray(Enum.GetNames(Type.GetTypeFromHandle(ModuleContext.GetRuntimeTypeHandle(33554925))).Length);

        // For example, vjx sets bits 0, 2, 5 and 6, while vkc sets only bit 5; a Kind with no case
        // here keeps a null name and all bits false.
        switch (kind)
        {
            case Kind.vjw:
                name = ResourceStrings.xhw(232192);
                flags[2] = true;
                flags[3] = true;
                flags[5] = true;
                break;
            case Kind.vjx:
                name = ResourceStrings.xhw(232162);
                flags[2] = true;
                flags[5] = true;
                flags[0] = true;
                flags[6] = true;
                break;
            case Kind.vjy:
                name = ResourceStrings.xhw(232204);
                flags[2] = true;
                flags[5] = true;
                break;
            case Kind.vjz:
                flags[2] = true;
                flags[3] = true;
                flags[5] = true;
                name = ResourceStrings.xhw(232232);
                break;
            case Kind.vka:
                flags[2] = true;
                flags[5] = true;
                flags[0] = true;
                flags[6] = true;
                name = ResourceStrings.xhw(232300);
                break;
            case Kind.vkb:
                flags[2] = true;
                flags[5] = true;
                name = ResourceStrings.xhw(232378);
                break;
            case Kind.vkc:
                flags[5] = true;
                name = ResourceStrings.xhw(232410);
                break;
        }

        this.kind = kind;
    }

    /// <summary>
    /// A Kind with no entry in the registry makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    internal static KindInfo FromKind(Kind a)
    {
        return KindInfo.kinds[a];
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static IEnumerable<KindInfo> AllKinds()
    {
        // Enumeration order follows the dictionary and is not guaranteed to match declaration
        // order.
        return KindInfo.kinds.Values;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal Kind GetKind()
    {
        return this.kind;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal string GetName()
    {
        return this.name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal BitArray GetFlags()
    {
        // Returns the stored array itself, so a caller that changes bits changes the shared
        // registry entry for that kind.
        return this.flags;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsGroupOne()
    {
        // Unlisted values fall to default and give false instead of throwing.
        switch (this.kind)
        {
            case Kind.vjw:
            case Kind.vjx:
            case Kind.vjz:
            case Kind.vka:
                return true;
            default:
                return false;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsGroupTwo()
    {
        // Every kind true here is also true in IsGroupOne.
        switch (this.kind)
        {
            case Kind.vjz:
            case Kind.vka:
                return true;
            default:
                return false;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsGroupThree()
    {
        switch (this.kind)
        {
            case Kind.vjy:
            case Kind.vkb:
            case Kind.vkc:
                return true;
            case Kind.vjw:
            case Kind.vjx:
            case Kind.vjz:
            case Kind.vka:
                return false;
        }

        // Unlike the first two predicates, a value outside the seven kinds throws here; for the
        // seven, this is exactly the opposite of IsGroupOne.
        throw new IndexOutOfRangeException(ResourceStrings.xhw(232462));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsGroupFour()
    {
        switch (this.kind)
        {
            case Kind.vjw:
            case Kind.vjy:
            case Kind.vjz:
                return true;
            case Kind.vjx:
            case Kind.vka:
            case Kind.vkb:
            case Kind.vkc:
                return false;
        }

        throw new IndexOutOfRangeException(ResourceStrings.xhw(232462));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsGroupFive()
    {
        switch (this.kind)
        {
            case Kind.vjw:
            case Kind.vjx:
            case Kind.vjy:
            case Kind.vjz:
            case Kind.vka:
            case Kind.vkb:
                return false;
            case Kind.vkc:
                return true;
        }

        throw new IndexOutOfRangeException(ResourceStrings.xhw(232462));
    }

    public override string ToString()
    {
        return this.name;
    }

    static KindInfo()
    {
        // Resource strings and the init guard are set up first because each constructor call below
        // reads names through ResourceStrings and calls InitGuard.
        ResourceStrings.xhr();
        InitGuard.EnsureInitialized();
        // Worked case: the vjz entry gets bits 2, 3 and 5 and answers true to groups one, two and
        // four, false to three and five.
        KindInfo.kinds = new Dictionary<Kind, KindInfo> {
            {
                Kind.vjw, new KindInfo(Kind.vjw)
            },
            {
                Kind.vjx, new KindInfo(Kind.vjx)
            },
            {
                Kind.vjy, new KindInfo(Kind.vjy)
            },
            {
                Kind.vjz, new KindInfo(Kind.vjz)
            },
            {
                Kind.vka, new KindInfo(Kind.vka)
            },
            {
                Kind.vkb, new KindInfo(Kind.vkb)
            },
            {
                Kind.vkc, new KindInfo(Kind.vkc)
            }
        };
    }
}
