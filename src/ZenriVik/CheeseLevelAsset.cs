/*
 * Cheese hunt level settings with a par time per grade; a time at or under a grade's par time
 * earns it.
 */
using System;
using UnityEngine;
using ZenriVik;

namespace ZenriVik
{
    [Serializable]
    public class CheeseLevelAsset : LevelAsset
    {
        public float CheeseAPlusPlus;
        public float CheeseA;
        public float CheeseB;
        public float CheeseC;
        public float CheeseD;

        public float ParTimeForGrade(EGrades grade)
        {
            // Grades without a Cheese field return infinity, so any finite time beats them.
            switch (grade)
            {
                case EGrades.APlusPlus:
                    return CheeseAPlusPlus;
                case EGrades.A:
                    return CheeseA;
                case EGrades.B:
                    return CheeseB;
                case EGrades.C:
                    return CheeseC;
                case EGrades.D:
                    return CheeseD;
                default:
                    return Single.PositiveInfinity;
            }
        }

        public bool BeatTimeForGrade(float time, EGrades grade)
        {
            // With CheeseA 45, a time of 45 beats grade A.
            return ParTimeForGrade(grade) >= time;
        }
    }
}
