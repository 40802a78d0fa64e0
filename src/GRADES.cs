/*
 * Helpers for the EGrades enum: ordering, a fail check, display strings, and a fixed integer
 * mapping for saving and loading grades. Unknown values throw.
 */
using UnityEngine;
using System;

public class Grades
{
    public static int CompareGrades(EGrades a, EGrades b)
    {
        // The sign follows the enum's underlying values: the result is negative when a's value is
        // lower and zero when the two are equal.
        return (int)a - (int)b;
    }

    public static bool IsFail(EGrades grade)
    {
        return grade == EGrades.F;
    }
    
    public static string GetRatingStringRepresentation(EGrades grade)
    {
        switch (grade)
        {
            case EGrades.APlusPlus:
                return "A++";
            case EGrades.A:
            case EGrades.B:
            case EGrades.C:
            case EGrades.D:
            case EGrades.E:
            case EGrades.F:
                // Every grade except APlusPlus is shown by its enum name, so C gives "C".
                return grade.ToString();
            default:
                throw new Exception("Unknown grade \"" + grade + "\"");
        }
    }

    public static int ConvertGradeToIntForSerialization(EGrades grade)
    {
        // The stored numbers are written out rather than cast, so they stay fixed if the enum's
        // order changes. They run from 10 for APlusPlus down to 4 for F.
        switch (grade)
        {
            case EGrades.APlusPlus:
                return 10;
            case EGrades.A:
                return 9;
            case EGrades.B:
                return 8;
            case EGrades.C:
                return 7;
            case EGrades.D:
                return 6;
            case EGrades.E:
                return 5;
            case EGrades.F:
                return 4;
            default:
                throw new Exception("Unknown grade \"" + grade + "\"");
        }
    }

    public static EGrades ConvertIntToGradeForDeserialization(int grade)
    {
        // This is the exact inverse of the mapping above, so C goes to 7 and back to C. Any value
        // outside 4 to 10 throws.
        switch (grade)
        {
            case 10:
                return EGrades.APlusPlus;
            case 9:
                return EGrades.A;
            case 8:
                return EGrades.B;
            case 7:
                return EGrades.C;
            case 6:
                return EGrades.D;
            case 5:
                return EGrades.E;
            case 4:
                return EGrades.F;
            default:
                throw new Exception("Unknown grade \"" + grade + "\"");
        }
    }
}
