/// <summary>
/// Static class of string constants keyed by achievement and leaderboard names: 56 achievements and
/// 4 leaderboards, in no sorted order. By name, the achievements fall into five families:
/// food-truck grade, stars collected, combo length, stages cleared and clear score. Each value is
/// const, so it is copied into calling code at compile time, and editing one means rebuilding every
/// assembly that reads it. The class is static, so it has no instances and holds no state.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// The 22 food-truck grade entries cover grade 5 and every grade from 10 to 30, scattered
    /// through the class rather than grouped.
    /// </summary>
    public const string achievement_food_truck_14_grade = "<ACHIEVEMENT_FOOD_TRUCK_14_GRADE_ID>";
    public const string achievement_food_truck_26_grade = "<ACHIEVEMENT_FOOD_TRUCK_26_GRADE_ID>";
    public const string achievement_food_truck_23_grade = "<ACHIEVEMENT_FOOD_TRUCK_23_GRADE_ID>";
    /// <summary>
    /// The 10 star-collection entries are 30, 50, 100, 150, 200, 300, 400, 500, 600 and 700; there
    /// is no 250.
    /// </summary>
    public const string achievement_collect_700_stars = "<ACHIEVEMENT_COLLECT_700_STARS_ID>";
    /// <summary>
    /// The 5 combo entries are 5, 7, 9, 12 and 15.
    /// </summary>
    public const string achievement_15_combo = "<ACHIEVEMENT_15_COMBO_ID>";
    public const string achievement_food_truck_20_grade = "<ACHIEVEMENT_FOOD_TRUCK_20_GRADE_ID>";
    public const string achievement_food_truck_5_grade = "<ACHIEVEMENT_FOOD_TRUCK_5_GRADE_ID>";
    /// <summary>
    /// The 11 stage-clear entries are 20, 50, then every 50 from 100 up to 500.
    /// </summary>
    public const string achievement_stage_50_clear = "<ACHIEVEMENT_STAGE_50_CLEAR_ID>";
    public const string achievement_food_truck_29_grade = "<ACHIEVEMENT_FOOD_TRUCK_29_GRADE_ID>";
    public const string achievement_collect_200_stars = "<ACHIEVEMENT_COLLECT_200_STARS_ID>";
    public const string achievement_collect_600_stars = "<ACHIEVEMENT_COLLECT_600_STARS_ID>";
    public const string achievement_stage_500_clear = "<ACHIEVEMENT_STAGE_500_CLEAR_ID>";
    public const string achievement_food_truck_16_grade = "<ACHIEVEMENT_FOOD_TRUCK_16_GRADE_ID>";
    public const string achievement_stage_450_clear = "<ACHIEVEMENT_STAGE_450_CLEAR_ID>";
    public const string achievement_stage_400_clear = "<ACHIEVEMENT_STAGE_400_CLEAR_ID>";
    public const string achievement_7_combo = "<ACHIEVEMENT_7_COMBO_ID>";
    /// <summary>
    /// The 8 clear-score entries are 5000, 10000, 15000, 20000, 25000, 30000, 40000 and 50000;
    /// there is no 35000.
    /// </summary>
    public const string achievement_clear_score_50000 = "<ACHIEVEMENT_CLEAR_SCORE_50000_ID>";
    public const string achievement_food_truck_10_grade = "<ACHIEVEMENT_FOOD_TRUCK_10_GRADE_ID>";
    public const string achievement_clear_score_30000 = "<ACHIEVEMENT_CLEAR_SCORE_30000_ID>";
    public const string achievement_food_truck_17_grade = "<ACHIEVEMENT_FOOD_TRUCK_17_GRADE_ID>";
    public const string achievement_food_truck_19_grade = "<ACHIEVEMENT_FOOD_TRUCK_19_GRADE_ID>";
    public const string achievement_collect_50_stars = "<ACHIEVEMENT_COLLECT_50_STARS_ID>";
    public const string achievement_food_truck_22_grade = "<ACHIEVEMENT_FOOD_TRUCK_22_GRADE_ID>";
    /// <summary>
    /// This is one of four leaderboard entries, together with star collector, best stage and high
    /// score; they differ from achievements by their leaderboard_ prefix.
    /// </summary>
    public const string leaderboard_truck_grade = "<LEADERBOARD_TRUCK_GRADE_ID>";
    public const string achievement_food_truck_28_grade = "<ACHIEVEMENT_FOOD_TRUCK_28_GRADE_ID>";
    public const string achievement_food_truck_25_grade = "<ACHIEVEMENT_FOOD_TRUCK_25_GRADE_ID>";
    public const string achievement_stage_300_clear = "<ACHIEVEMENT_STAGE_300_CLEAR_ID>";
    public const string achievement_stage_250_clear = "<ACHIEVEMENT_STAGE_250_CLEAR_ID>";
    public const string achievement_clear_score_25000 = "<ACHIEVEMENT_CLEAR_SCORE_25000_ID>";
    public const string achievement_clear_score_15000 = "<ACHIEVEMENT_CLEAR_SCORE_15000_ID>";
    public const string leaderboard_star_collector = "<LEADERBOARD_STAR_COLLECTOR_ID>";
    public const string achievement_collect_150_stars = "<ACHIEVEMENT_COLLECT_150_STARS_ID>";
    public const string achievement_food_truck_18_grade = "<ACHIEVEMENT_FOOD_TRUCK_18_GRADE_ID>";
    public const string achievement_collect_30_stars = "<ACHIEVEMENT_COLLECT_30_STARS_ID>";
    public const string achievement_food_truck_15_grade = "<ACHIEVEMENT_FOOD_TRUCK_15_GRADE_ID>";
    public const string achievement_9_combo = "<ACHIEVEMENT_9_COMBO_ID>";
    public const string achievement_stage_200_clear = "<ACHIEVEMENT_STAGE_200_CLEAR_ID>";
    public const string achievement_food_truck_12_grade = "<ACHIEVEMENT_FOOD_TRUCK_12_GRADE_ID>";
    public const string achievement_food_truck_24_grade = "<ACHIEVEMENT_FOOD_TRUCK_24_GRADE_ID>";
    public const string achievement_stage_150_clear = "<ACHIEVEMENT_STAGE_150_CLEAR_ID>";
    public const string achievement_collect_300_stars = "<ACHIEVEMENT_COLLECT_300_STARS_ID>";
    public const string achievement_food_truck_21_grade = "<ACHIEVEMENT_FOOD_TRUCK_21_GRADE_ID>";
    public const string achievement_collect_400_stars = "<ACHIEVEMENT_COLLECT_400_STARS_ID>";
    public const string achievement_collect_100_stars = "<ACHIEVEMENT_COLLECT_100_STARS_ID>";
    public const string achievement_stage_20_clear = "<ACHIEVEMENT_STAGE_20_CLEAR_ID>";
    public const string leaderboard_best_stage = "<LEADERBOARD_BEST_STAGE_ID>";
    public const string achievement_food_truck_27_grade = "<ACHIEVEMENT_FOOD_TRUCK_27_GRADE_ID>";
    public const string achievement_stage_100_clear = "<ACHIEVEMENT_STAGE_100_CLEAR_ID>";
    public const string achievement_clear_score_20000 = "<ACHIEVEMENT_CLEAR_SCORE_20000_ID>";
    public const string achievement_food_truck_30_grade = "<ACHIEVEMENT_FOOD_TRUCK_30_GRADE_ID>";
    public const string achievement_food_truck_11_grade = "<ACHIEVEMENT_FOOD_TRUCK_11_GRADE_ID>";
    public const string achievement_5_combo = "<ACHIEVEMENT_5_COMBO_ID>";
    public const string achievement_clear_score_5000 = "<ACHIEVEMENT_CLEAR_SCORE_5000_ID>";
    public const string achievement_clear_score_40000 = "<ACHIEVEMENT_CLEAR_SCORE_40000_ID>";
    public const string achievement_clear_score_10000 = "<ACHIEVEMENT_CLEAR_SCORE_10000_ID>";
    public const string achievement_stage_350_clear = "<ACHIEVEMENT_STAGE_350_CLEAR_ID>";
    public const string achievement_collect_500_stars = "<ACHIEVEMENT_COLLECT_500_STARS_ID>";
    public const string achievement_12_combo = "<ACHIEVEMENT_12_COMBO_ID>";
    public const string leaderboard_high_score = "<LEADERBOARD_HIGH_SCORE_ID>";
    public const string achievement_food_truck_13_grade = "<ACHIEVEMENT_FOOD_TRUCK_13_GRADE_ID>";
}
