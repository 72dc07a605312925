/*
 * Identifiers for game sounds, with None as the default value 0. Members are numbered in
 * declaration order, so inserting one shifts the numbers of every later entry.
 */
using UnityEngine;

namespace MyLife
{
    public enum AudioEnum
    {
        None,
        BabyLaugh,
        cash_register_open_coins_cha_ching_01,
        FutureSounds,
        ItemPurchase,
        Puzzle_Game_Accent_A_03,
        Puzzle_Game_Item_Select_04,
        Special,
        下一年,
        主菜单按钮,
        书写声,
        人群声,
        对话框,
        对话框从上,
        对话框从中缩放,
        扇耳光声,
        打开地图声,
        按钮按下弹起,
        提示音,
        敲鼓声,
        显示界面,
        汽车鸣笛声,
        海浪声,
        翻书声,
        警告声,
        轻按,
        选项声1,
        选项声2,
        门铃声,
        隐藏界面,
    }
}
