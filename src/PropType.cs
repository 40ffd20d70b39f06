/*
 * Pickup kinds, valued 0 to 9 in declared order, ending with Box and Money.
 */
using UnityEngine;

public enum PropType
{
    HuoLi_QiangHua,
    ShotSpeed_FanBei,
    EnemySpeed_XueRuo,
    ZhaoHuanDuiYou,
    DianShiChengJin,
    DongLiSuoJian,
    DiRenJiaSu,
    EnemyBodyx2,
    Box,
    Money
}
