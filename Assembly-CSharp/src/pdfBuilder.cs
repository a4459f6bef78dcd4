/*
 * Builds a multi-page posturography PDF report inside a coroutine, so that each image load can
 * finish before the next page element is added. The public entry point starts the coroutine. It
 * first picks the title language, then adds a patient summary page, then adds one extra page for
 * each finished exercise. Finally it writes the file and raises a flag on a sibling component.
 * addTitle reads the language field that buildPDF sets, so titles must be added only after that
 * switch runs.
 */
using System.IO;
using MathNet.Numerics;
using sharpPDF;
using sharpPDF.Enumerators;
using UnityEngine;
using System.Collections;

public class pdfBuilder : MonoBehaviour {
    // 0 spanish, 1 english
    private int language; 
    private pdfColor REAMP_White = new pdfColor("ffffff");

    /// <summary>
    /// Fits the image to the page width minus 20 and scales the height by the image's aspect ratio.
    /// For example, an 800x400 image on a 1920-wide page gives an aspect ratio of 2, so the result
    /// is (1900, 960).
    /// </summary>
    private Vector2 GetImageSize(string path, pdfPage PatientPage)
    {
        //Create a texture 
        Texture2D tex = new Texture2D(1, 1);

        //Open the file in read only mode
        byte[] imageBytes = File.ReadAllBytes(path);

        //Load image over the texture2d
        tex.LoadImage(imageBytes);

        //Get the size of the image
        Vector2 imageSize = new Vector2(tex.width, tex.height);

        var imageAspectRatio = imageSize.x / imageSize.y;

        var width = PatientPage.width - 20;
        var height = PatientPage.width / imageAspectRatio;
        
        return new Vector2(width, (int) height);
    }

    // Create pdf report
    public void buildPDFPosturography(string resourcespath, bool[] ExerciseFinished, string[] paths, string background, string buildpath)
    {
        StartCoroutine(buildPDF(resourcespath, ExerciseFinished, paths, background, buildpath));
    }

    private IEnumerator buildPDF(string resourcespath, bool[] ExerciseFinished, string[] paths, string background, string buildpath)
    {
        // Menu index 0 maps to English (1) and index 1 to Spanish (0). Any other value leaves
        // language at its previous value, which defaults to 0.
        switch (MultilanguageManager.multilanguageManager.currentLen)
        {
            case 0:
                language = 1;
                break;
            case 1:
                language = 0;
                break;
        }
        pdfDocument myDoc = new pdfDocument(@"Postural control assessment", @"VALORA", false);

        // A4 page so that it is vertical for printing
        // Width defined and height defined using the ratio
        int width = 1920;
        // 1920 / 0.7070707 is about 2715.4, which the cast truncates to 2715.
        int height = (int) (width / 0.7070707f);

        // addPage takes the height first, then the width.
        pdfPage PatientPage = myDoc.addPage(height, width);
        var xPos = 40;
        var yPos = 1035;
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + background, 0, 0));
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + paths[0], xPos, yPos));
        addTitle(PatientPage, new [] { "Valoración del control postural", "Postural control assessment"});
        
        var logoPath = resourcespath + "/logo_informe.jpg";
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + logoPath, PatientPage.width - 250, PatientPage.height -250));
        // ExerciseFinished needs at least three entries. Flags 0, 1 and 2 select paths[1],
        // paths[2] and paths[3], while paths[0] is always used for the patient page.
        if (ExerciseFinished[0])
        {
            pdfPage RombergPage = myDoc.addPage(height, width);
            yield return StartCoroutine(RombergPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(RombergPage.newAddImage("FILE://" + paths[1], xPos, yPos));
            addTitle(RombergPage, new[] { "Test clínico de interacción sensorial en el equilibrio modificado", "Modified clinical test of sensory interaction on balance" });
        }

        if (ExerciseFinished[1])
        {
            pdfPage LoSPage = myDoc.addPage(height, width);
            yield return StartCoroutine(LoSPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(LoSPage.newAddImage("FILE://" + paths[2], xPos, yPos));
            addTitle(LoSPage, new[] { "Límites de estabilidad", "Limits of stability" });
        }
        if (ExerciseFinished[2])
        {
            pdfPage RWSPage = myDoc.addPage(height, width);
            yield return StartCoroutine(RWSPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(RWSPage.newAddImage("FILE://" + paths[3], xPos, yPos));
            addTitle(RWSPage, new[] { "Variación rítmica de la distribución del peso", "Rhythmic weight shift" });
        }

        // Runs only after every image coroutine above has been awaited.
        myDoc.createPDF(buildpath);

        // Setting the flag after createPDF tells the waiting component that the file is written.
        // If this GameObject has no cargarInformesUsuarios component, this line throws.
        GetComponent<cargarInformesUsuarios>().pdfDone = true;
    }

    private pdfPage createPage(pdfDocument myDoc)
    {
        return myDoc.addPage(842, 595);
    }
    /// <summary>
    /// The languages array is indexed by the language field, so index 0 is Spanish and index 1 is
    /// English. A value outside 0 and 1 adds no column.
    /// </summary>
    private void addTitle(pdfPage page, string[] languages)
    {
        int offset = 60;
        int textOffset = 60;
        pdfTable table = new pdfTable();
        
        switch(language) {
            case 0:
                // On a 1920-wide page the column width is round(1920 / 1.2) - 60, which is 1540.
                table.tableHeader.addColumn(new pdfTableColumn(languages[language], predefinedAlignment.Left, Mathf.RoundToInt(page.width/1.2f)-textOffset));
                break;
            case 1:
                table.tableHeader.addColumn(new pdfTableColumn(languages[language], predefinedAlignment.Left, Mathf.RoundToInt(page.width/1.2f)-textOffset));
                break;
        }
            
        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.TimesBold, 46,
            new pdfColor(predefinedColor.Blue), REAMP_White);


        table.borderSize = 0;
        table.borderColor = REAMP_White;
        table.cellpadding = 15;
        // Places the title 60 units in from x and 60 below the page height.
        page.addTable(table, textOffset, page.height - offset);
    }

    private void TableSetStyle(pdfTable table)
    {
        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.Helvetica, 14,
            new pdfColor(predefinedColor.White), REAMP_White);

        table.rowStyle = new pdfTableRowStyle(predefinedFont.Helvetica, 10,
            REAMP_White, new pdfColor(predefinedColor.White));

        // Reusing rowStyle means alternate rows look identical, with no striping.
        table.alternateRowStyle = table.rowStyle;
        table.cellpadding = 10;
        table.borderSize = 0;
        table.borderColor = new pdfColor(predefinedColor.White);
    }

}
