/*
 * Holds one posturography assessment of a patient as plain settable properties. These cover the
 * date, height, weight and notes, then numbered results for four Romberg conditions, eight los
 * directions and six rws measures, plus exercise, session and raw data. Nothing here computes or
 * checks values: callers fill the object through its setters after the empty constructor runs.
 */
using Mono.Data.Sqlite;

public class ValorationPosturography
{
	public int id { get; set; }
	/// <summary>
	/// Links the whole Patient object rather than a patient id, so the caller decides which patient
	/// record is attached.
	/// </summary>
	public Patient patient { get; set; }
	public string date { get; set; }
	public int height { get; set; }
	public int weight { get; set; }
	public string notes { get; set; }
	/// <summary>
	/// Romberg values are numbered 01 to 04 for four conditions, and each measure (reps, antepos,
	/// medio, speed) is grouped across all four.
	/// </summary>
	public int romberg01reps { get; set; }
	public int romberg02reps { get; set; }
	public int romberg03reps { get; set; }
	public int romberg04reps { get; set; }
	public float romberg01antepos { get; set; }
	public float romberg02antepos { get; set; }
	public float romberg03antepos { get; set; }
	public float romberg04antepos { get; set; }
	public float romberg01medio { get; set; }
	public float romberg02medio { get; set; }
	public float romberg03medio { get; set; }
	public float romberg04medio { get; set; }
	public float romberg01speed { get; set; }
	public float romberg02speed { get; set; }
	public float romberg03speed { get; set; }
	public float romberg04speed { get; set; }
    /// <summary>
    /// The copx/copy pairs are ordered by condition, not grouped by measure like the blocks above.
    /// </summary>
    public float romberg01copx { get; set; }
    public float romberg01copy { get; set; }
    public float romberg02copx { get; set; }
    public float romberg02copy { get; set; }
    public float romberg03copx { get; set; }
    public float romberg03copy { get; set; }
    public float romberg04copx { get; set; }
    public float romberg04copy { get; set; }
    /// <summary>
    /// The los values come in three groups of eight, keyed by the angles 0 to 315 in steps of 45.
    /// </summary>
    public float los0reaction { get; set; }
	public float los45reaction { get; set; }
	public float los90reaction { get; set; }
	public float los135reaction { get; set; }
	public float los180reaction { get; set; }
	public float los225reaction { get; set; }
	public float los270reaction { get; set; }
	public float los315reaction { get; set; }
	public float los0max { get; set; }
	public float los45max { get; set; }
	public float los90max { get; set; }
	public float los135max { get; set; }
	public float los180max { get; set; }
	public float los225max { get; set; }
	public float los270max { get; set; }
	public float los315max { get; set; }
	public float los0control { get; set; }
	public float los45control { get; set; }
	public float los90control { get; set; }
	public float los135control { get; set; }
	public float los180control { get; set; }
	public float los225control { get; set; }
	public float los270control { get; set; }
	public float los315control { get; set; }
	/// <summary>
	/// The rws values cross lateral and vertical with slow, medium and fast, giving six values.
	/// </summary>
	public float rwslatslow { get; set; }
	public float rwslatmed { get; set; }
	public float rwslatfast { get; set; }
	public float rwsvertslow { get; set; }
	public float rwsvertmed { get; set; }
	public float rwsvertfast { get; set; }
	public int exercise { get; set; }
	public int session { get; set; }
	public string rawData { get; set; }

	/// <summary>
	/// Leaves every field at its default, including a null patient and null strings.
	/// </summary>
	public ValorationPosturography(){}
}
