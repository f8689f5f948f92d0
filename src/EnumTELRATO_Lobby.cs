/*
 * Declares the lobby sort, menu and shop enums; in ESortState, None sits between Asc and Desc, so
 * its value is 1.
 */
using UnityEngine;

namespace TELRATO
{
    public enum ESortState
    {
        Asc,
        None,
        Desc
    }

    public enum ESortType
    {
        Type,
        Grade
    }

    public enum ETopMenu
    {
        menu,
        noti,
        profile,
        shop,
        achiev,
        mail,
        option
    }

    public enum EShopMenu
    { 
        GunshipTree = 0,
    }
}
