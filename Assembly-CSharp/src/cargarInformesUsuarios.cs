using UnityEngine;

/// <summary>
/// Report screen state: pdfBuilder sets pdfDone once the report file is written.
/// </summary>
public class cargarInformesUsuarios : MonoBehaviour
{
    public bool pdfDone;
}
