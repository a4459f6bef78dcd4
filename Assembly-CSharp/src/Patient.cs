/*
 * Carries one patient's personal and clinical details as a plain record; nothing in it reads or
 * writes a database, even though it imports the Sqlite namespace.
 */
using Mono.Data.Sqlite;

public class Patient
{ 
    /// <summary>
    /// Has no setter, so only the constructors that take an id can set it; the other two leave it
    /// at 0.
    /// </summary>
    public int id { get; }
    public string name { get; set; }
    public string birthdate { get; set; }
    public int gender { get; set; }
    public string pathology { get; set; }
    public int height { get; set; }
    public int weight { get; set; }
    public string description { get; set; }
    public bool active { get; set; }

    public Patient() { }

    /// <summary>
    /// Builds a patient known only by id, with every other field left at its default: null strings,
    /// zero numbers and active false.
    /// </summary>
    public Patient(int id)
    {
        this.id = id;
    }


    /// <summary>
    /// Sets every field except id, which stays 0 because the id property cannot be assigned after
    /// construction.
    /// </summary>
    public Patient(string name, string birthdate, int gender, string pathology, int height, int weight, string description, bool active)
    {
        this.name = name;
        this.birthdate = birthdate;
        this.gender = gender;
        this.pathology = pathology;
        this.height = height;
        this.weight = weight;
        this.description = description;
        this.active = active;
    }

    public Patient(int id, string name, string birthdate, int gender, string pathology, int height, int weight, string description, bool active)
    {
        this.id = id;
        this.name = name;
        this.birthdate = birthdate;
        this.gender = gender;
        this.pathology = pathology;
        this.height = height;
        this.weight = weight;
        this.description = description;
        this.active = active;
    }

}
