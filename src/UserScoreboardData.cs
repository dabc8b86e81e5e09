/*
 * Serializable holder for a ScoreboardData list and an activation flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class UserScoreboardData
{
    public List<ScoreboardData> standardData;
    public bool additionActive;
}
