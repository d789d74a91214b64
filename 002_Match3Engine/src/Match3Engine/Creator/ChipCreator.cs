/*
 * Builds a single chip from a ChipType through FieldAssistant.main's factory methods, placed at
 * the origin, and the second overload moves it to a world position. The simple, acorn and rainbow
 * factories also get grid arguments -1, -1. Fruit types, Water and Jam become simple chips whose
 * id is the enum's integer value. Nut becomes an acorn, the four bomb types pass radius 0 to 3,
 * Rainbow has its own factory, and any other type yields null.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
    public static class ChipCreator
    {
        /// <summary>
        /// Создает чипсу определенного типа
        /// </summary>
        public static Chip GetChip(Match3Engine.Constants.ChipType type)
        {
            switch(type)
            {
            case Match3Engine.Constants.ChipType.Cherry:
            case Match3Engine.Constants.ChipType.Apple:
            case Match3Engine.Constants.ChipType.Bilberry:
            case Match3Engine.Constants.ChipType.Lemon:
            case Match3Engine.Constants.ChipType.Grape:
            case Match3Engine.Constants.ChipType.Raspberry:
            case Match3Engine.Constants.ChipType.Water:
                return FieldAssistant.main.GetNewSimpleChip(-1, -1, Vector3.zero, (int)type, 0, 0, true);

            case Match3Engine.Constants.ChipType.Nut:
                return FieldAssistant.main.GetNewAcorn(-1, -1, Vector3.zero, 0, 0, false, 1);

            case Match3Engine.Constants.ChipType.Bomb_R0:
                return FieldAssistant.main.GetNewBombByRadius(Vector3.zero, 0);

            case Match3Engine.Constants.ChipType.Bomb_R1:
                return FieldAssistant.main.GetNewBombByRadius(Vector3.zero, 1);

            case Match3Engine.Constants.ChipType.Bomb_R2:
                return FieldAssistant.main.GetNewBombByRadius(Vector3.zero, 2);

            case Match3Engine.Constants.ChipType.Bomb_R3:
                return FieldAssistant.main.GetNewBombByRadius(Vector3.zero, 3);

            case Match3Engine.Constants.ChipType.Rainbow:
                return FieldAssistant.main.GetNewRainbow(-1, -1, Vector3.zero, true, 0, 0);

            // Jam is handled here exactly like the fruit cases; every other type returns null.
            default:
                if(type == Constants.ChipType.Jam)
                {
                    return FieldAssistant.main.GetNewSimpleChip(-1, -1, Vector3.zero, (int)type, 0, 0, true);
                }
                return null;
            }
        }


        /// <summary>
        /// Создает чипсу определенного типа и выставляет ей позицию
        /// </summary>
        public static Chip GetChip(Match3Engine.Constants.ChipType type, Vector3 position)
        {
            Chip ret = GetChip(type);
            // Uses Unity's object truth test, so a null chip is returned as is without being
            // positioned.
            if(ret)
            {
                ret.transform.position = position;
            }

            return ret;
        }
    }
}
