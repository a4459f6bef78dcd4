/// <summary>
/// Pairs an id, fixed at construction, with adjustable min and max bounds.
/// </summary>
public class AgeRange
{
    public int id { get; }
    public int min { get; set; }
    public int max { get; set; }

    public AgeRange(int id, int min, int max)
    {
        this.id = id;
        this.min = min;
        this.max = max;
    }
}
