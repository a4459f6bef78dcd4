/// <summary>
/// Slots of the rhythmic weight shift results, in the order PosturographyRWS fills
/// directionalControl: the sideways pass at each speed, then the up-down pass.
/// </summary>
public enum RWSs
{
    horizontalslow,
    horizontalmed,
    horizontalfast,
    verticalslow,
    verticalmed,
    verticalfast
}
