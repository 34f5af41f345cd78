/*
 * Button icon choices; the eight members take values 0 to 7 in declared order.
 */
using UnityEngine;

public enum ButtonIcon
{
    Podium, Badge,  Promo,  Info,   Plus,   ChipShop,   Stars,  Chest
}
