/*
 * Extension helpers for querying a user's item lists and checking item amounts. The list lookups
 * scan linearly and return the first match or null.
 */
using System.Collections.Generic;
using Beast.Data;
using Beast.Common;

internal static class UserPropStaticExtension
{
    public static bool Enough(this VoUserItem userItem, int amount)
    {
        return userItem.amount >= amount;
    }


    /// <summary>
    /// Returns a positive surplus or a negative shortfall; for example, amount 5 against 8 gives
    /// -3.
    /// </summary>
    public static int Differ(this VoUserItem userItem, int amount)
    {
        return userItem.amount - amount;
    }


    public static T IdOf<T>(this List<T> list, int id) where T : VoUserItem
    {
        return list.Find(x => x.id == id);
    }

    public static T ItemIdOf<T>(this List<T> list, int itemId) where T : VoUserItem
    {
        return list.Find(x => x.itemId == itemId);
    }

    /// <summary>
    /// Matches on itemId exactly as ItemIdOf does.
    /// </summary>
    public static T CatergeryOf<T>(this List<T> list, int itemId) where T : VoUserItem
    {
        return list.Find(x => x.itemId == itemId);
    }

    public static bool HasId<T>(this List<T> list, int id) where T : VoUserItem
    {
        return list.IdOf(id) != null;
    }


    public static bool HasCatergery<T>(this List<T> list, int itemId) where T : VoUserItem
    {
        return list.CatergeryOf(itemId) != null;
    }


    public static bool IsMaxLevel(this VoUserHero hero)
    {
        return hero.level >= hero.maxLevel;
    }
}
