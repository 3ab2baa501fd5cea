using System;
using UnityEngine;

/* 
 * Dieses Script stellt die Schnittstelle der Profil-Verwaltung fuer icloud bereit.
 * Das Speichern, Ueberschreiben und Loeschen selbst wird hier nicht ausgefuehrt,
 * die Funktionen liefern nur feste Werte bzw. die Werte der Slot-Variablen.
 * Für die Nutzung ist das Script WS_FileIO zu verwenden.
*/
public class WS_ProfileHandlerICloud : MonoBehaviour
{

    // fileNames
    //
    // ein Array mit den Namen fuer jeden Slot.
    // fileCount gibt die Anzahl der belegten Slots an.
    private static int fileCount = 0;
    private static string[] fileNames = { "", "", "", "" };
    private static bool[] used = { false, false, false, false };
    private static DateTime[] dates = { DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now };

    public static void Initialize()
    {
        // nicht benoetigt fuer icloud
    }

    //
    // Function: CheckFiles
    //
    // Fuer icloud wird hier nichts geprueft.
    //

    public static void CheckFiles()
    {
        // nicht bentigt fuer icloud
    }

    //
    // Function: FreeSlots
    //
    // Diese Funktion gibt an, wie viele Slots nicht belegt sind.
    // 

    public static int FreeSlots()
    {
        return 4 - fileCount;
    }

    //
    // Function: FileCount
    //
    // Diese Funktion gibt die Anzahl der belegten Slots an 
    //

    public static int FileCount()
    {
        return fileCount;
    }

    //
    // Function: IsUsed
    //
    // Diese Funktion gibt an, ob angegebener Slot schon belegt ist.
    //

    public static bool IsUsed(int i)
    {
        return used[i];
    }

    //
    // Function: GetFileName
    //
    // Diese Funktion gibt den Dateinamen des entsprechenden Slots zurueck.
    //

    public static string GetFileName(int i)
    {
        return fileNames[i];
    }

    //
    // Function: GetDate
    //
    // Diese Funktion gibt das Datum des entsprechenden Slots zurueck.
    //
    public static DateTime GetDate(int i)
    {
        return dates[i];
    }

    //
    // Function: GetSlot
    //
    // Fuer icloud wird kein Slot ermittelt, es wird immer -1 zurueckgegeben.
    //

    public static int GetSlot(string filename)
    {
        return -1;
    }

    //
    // Function: GetFreeMem
    //
    // Fuer icloud wird kein Speicherplatz geprueft, es wird immer 0 zurueckgegeben.
    //

    public static int GetFreeMem(int exclude)
    {
        return 0;
    }

    //
    // Function: RemoveProfile
    //  
    // Fuer icloud wird hier nichts geloescht, es wird immer false zurueckgegeben.
    //
    
    public static bool RemoveProfile(string filename)
    {
        // fuer icloud nicht benoetigt
        return false;
    }

    //
    // Function: OverwriteProfile
    // 
    // Fuer icloud wird hier nichts ueberschrieben, es wird immer false zurueckgegeben.
    //

    public static bool OverwriteProfile(int slot, string textPriv, DateTime lastPlayed)
    {
        // fuer icloud nicht benoetigt
        return false;
    }

    //
    // Function: SaveProfile
    //
    // Fuer icloud wird hier nichts gespeichert, es wird immer false zurueckgegeben.
    //

    public static bool SaveProfile(string filename, string textPriv, DateTime lastPlayed)
    {
        // fuer icloud nicht benoetigt
        return false;
    }
}
