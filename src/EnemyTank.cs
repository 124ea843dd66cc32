/*
 * Describes an enemy to spawn by level and grade, and keeps the gradeR flag as isGradeRandom.
 */
using UnityEngine;

public class EnemyTank
{
    public int level;
    public int grade;
    public bool isGradeRandom;

    public EnemyTank(int level, int grade = 0, bool gradeR = false)
    {
        this.level = level;
        this.grade = grade;
        this.isGradeRandom = gradeR;
    }
}
