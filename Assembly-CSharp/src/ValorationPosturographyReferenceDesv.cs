/// <summary>
/// Holds one row of the MValorationPosturographyReferenceDesv table: an id, an agerange number and
/// 42 float measures. The measures come in the same set and order as in
/// ValorationPosturographyReference. ValorationPosturographyReferenceDesvDAO fills this object
/// column by column. Because of that, the order of these properties, the table's column order and
/// the reader's index sequence must stay aligned, or every later value lands in the wrong field.
/// The seeded rows use agerange 0 to 6, each with an id one higher.
/// </summary>
public class ValorationPosturographyReferenceDesv
{
    public int id { get; set; }
    public int agerange { get; set; }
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
    public float rwslatslow { get; set; }
    public float rwslatmed { get; set; }
    public float rwslatfast { get; set; }
    public float rwsvertslow { get; set; }
    public float rwsvertmed { get; set; }
    public float rwsvertfast { get; set; }

    public ValorationPosturographyReferenceDesv() { }
}
