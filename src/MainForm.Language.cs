/*
 * Holds the form's translated interface texts as parallel string arrays, one array per phrase and
 * one slot per language, so a single language index picks the same column across all of them. The
 * tables are plain instance fields of the partial MainForm, open to its other parts, and nothing
 * here chooses the index or applies the texts to controls. Every array shown carries five entries,
 * so an index from 0 to 4 is valid in each of them and any other index throws
 * IndexOutOfRangeException. Adding a language therefore means appending one entry to every table,
 * in the Language menu's order.
 */
namespace NetProwler
{
    public partial class MainForm
    {
        #region Language tables
        // Index 0 English, 1 Spanish, 2 French, 3 German, 4 Italian, as the Language menu orders them.
        private string[] About = { "About", "Acerca de", "À propos", "Info", "Informazioni" };
        /// <summary>
        /// The English entry equals the text InitializeComponent gives the Begin Download button,
        /// so the two should change together or the English view will differ from what the form
        /// shows before any language is applied.
        /// </summary>
        private string[] BeginDownload = { "Begin Download", "Iniciar descarga", "Télécharger", "Download starten", "Avvia download" };
        private string[] Calibrate = { "Calibrate", "Calibrar", "Étalonner", "Kalibrieren", "Calibra" };
        private string[] Change = { "Change", "Cambiar", "Modifier", "Ändern", "Cambia" };
        private string[] Connect = { "Connect", "Conectar", "Connecter", "Verbinden", "Connetti" };
        private string[] Connected_at = { "Connected at", "Conectado a", "Connecté à", "Verbunden mit", "Connesso a" };
        private string[] Create_CSV_Report = { "Create CSV Report", "Crear informe CSV", "Créer un rapport CSV", "CSV-Bericht erstellen", "Crea report CSV" };
        private string[] Create_Report_Pdf = { "Create Report PDF", "Crear informe PDF", "Créer un rapport PDF", "PDF-Bericht erstellen", "Crea report PDF" };
        private string[] Data = { "Data", "Datos", "Données", "Daten", "Dati" };
        /// <summary>
        /// The unit stays KB in every column, so the number typed into the data size box means the
        /// same amount whichever language is shown.
        /// </summary>
        private string[] Data_Size_KB = { "Data Size (KB)", "Tamaño de datos (KB)", "Taille des données (KB)", "Datengröße (KB)", "Dimensione dati (KB)" };
        private string[] defaults = { "Defaults", "Por defecto", "Par défaut", "Standard", "Predefiniti" };
        /// <summary>
        /// As with the data size, the unit stays ms in all five columns, so the delay value keeps
        /// one meaning across languages.
        /// </summary>
        private string[] Delay_ms = { "Delay (ms)", "Retardo (ms)", "Délai (ms)", "Verzögerung (ms)", "Ritardo (ms)" };
        private string[] DeleteAllTests = { "Delete All Tests", "Borrar todas las pruebas", "Supprimer tous les tests", "Alle Tests löschen", "Elimina tutti i test" };
        private string[] Delete_Selected_Tests = { "Delete Selected Tests", "Borrar pruebas seleccionadas", "Supprimer les tests sélectionnés", "Ausgewählte Tests löschen", "Elimina test selezionati" };
        private string[] Detect = { "Detected", "detectado", "détecté", "erkannt", "rilevato" };
        private string[] Device_Name = { "Device Name", "Nombre del dispositivo", "Nom de l'appareil", "Gerätename", "Nome dispositivo" };
        private string[] FAIL = { "FAIL", "FALLA", "ÉCHEC", "FEHLER", "FALLITO" };
        /// <summary>
        /// Begins with "= ", as Language_select and Pair_Order_Message do, so it reads as the
        /// right-hand side of a label placed before it; a caller that adds its own "=" would show
        /// two.
        /// </summary>
        private string[] Feet = { "= Feet", "= Pies", "= Pieds", "= Fuß", "= Piedi" };
        private string[] File_menu = { "File", "Archivo", "Fichier", "Datei", "File" };
        /// <summary>
        /// Ends in CRLF, like It_may_be_necessary and Please_wait, so appending it to a multiline
        /// text starts the next message on a new line without extra code.
        /// </summary>
        private string[] Firmware_missmatch_with_Net_Prowler_type = { "Firmware mismatch with Net Prowler type\r\n", "El firmware no coincide con el tipo de Net Prowler\r\n", "Le firmware ne correspond pas au type de Net Prowler\r\n", "Firmware passt nicht zum Net Prowler-Typ\r\n", "Il firmware non corrisponde al tipo di Net Prowler\r\n" };
        /// <summary>
        /// The English entry matches the Firmware Update tab's designer text, as Throuput_text's
        /// English entry matches the Throughput tab's.
        /// </summary>
        private string[] Firmware_Update_text = { "Firmware Update", "Actualizar firmware", "Mise à jour firmware", "Firmware-Update", "Aggiorna firmware" };
        /// <summary>
        /// Identical in all five columns, as Net_Prowler is; the five slots are still needed so the
        /// shared language index stays in range.
        /// </summary>
        private string[] ft = { "ft", "ft", "ft", "ft", "ft" };
        private string[] Help = { "Help", "Ayuda", "Aide", "Hilfe", "Aiuto" };
        private string[] ID_No_Remote = { "ID, No Remote", "ID, sin remoto", "ID, sans distant", "ID, keine Gegenstelle", "ID, nessun remoto" };
        private string[] It_may_be_necessary = { "It may be necessary to unplug the Net Prowler and plug it in again, then retry the update.\r\n", "Puede ser necesario desconectar el Net Prowler y volver a conectarlo, y luego reintentar la actualización.\r\n", "Il peut être nécessaire de débrancher puis rebrancher le Net Prowler, puis de relancer la mise à jour.\r\n", "Möglicherweise muss der Net Prowler aus- und wieder eingesteckt und das Update erneut versucht werden.\r\n", "Potrebbe essere necessario scollegare e ricollegare il Net Prowler, quindi riprovare l'aggiornamento.\r\n" };
        private string[] Language_Message = { "Language", "Idioma", "Langue", "Sprache", "Lingua" };
        /// <summary>
        /// Each column names its own language exactly as the Language menu items spell it, after "=
        /// ", so the shown text reads back the language in force in that language.
        /// </summary>
        private string[] Language_select = { "= English", "= Español", "= Français", "= Deutsch", "= Italiano" };
        private string[] Link_Capability = { "Link Capability", "Capacidad del enlace", "Capacité du lien", "Link-Fähigkeit", "Capacità del link" };
        private string[] Link_Flow_Control = { "Flow Control", "Control de flujo", "Contrôle de flux", "Flusskontrolle", "Controllo di flusso" };
        private string[] List = { "List", "Lista", "Liste", "Liste", "Elenco" };
        private string[] load = { "Load", "Carga", "Charge", "Last", "Carico" };
        /// <summary>
        /// The English entry is the Load File button's designer text; load, a few lines above, is a
        /// separate phrase and not a short form of this one.
        /// </summary>
        private string[] LoadFile = { "Load File", "Cargar archivo", "Charger fichier", "Datei laden", "Carica file" };
        private string[] Net_Prowler = { "Net Prowler", "Net Prowler", "Net Prowler", "Net Prowler", "Net Prowler" };
        private string[] Net_Prowler_Bootloader_Attached = { "Net Prowler Bootloader Attached", "Bootloader de Net Prowler conectado", "Bootloader Net Prowler connecté", "Net Prowler-Bootloader angeschlossen", "Bootloader Net Prowler collegato" };
        private string[] Net_Prowler_Bootloader_removed = { "Net Prowler Bootloader Removed", "Bootloader de Net Prowler desconectado", "Bootloader Net Prowler déconnecté", "Net Prowler-Bootloader entfernt", "Bootloader Net Prowler scollegato" };
        private string[] Net_Prowler_Controller = { "Net Prowler Controller", "Controlador Net Prowler", "Contrôleur Net Prowler", "Net Prowler-Steuerung", "Controller Net Prowler" };
        /// <summary>
        /// Has no trailing CRLF, unlike Please_wait, so a caller writing it to a multiline log must
        /// add the line break itself.
        /// </summary>
        private string[] Net_Prowler_not_connected_or_not_in_update_mode = { "Net Prowler not connected or not in update mode", "El Net Prowler no está conectado o no está en modo de actualización", "Le Net Prowler n'est pas connecté ou n'est pas en mode mise à jour", "Net Prowler nicht angeschlossen oder nicht im Update-Modus", "Net Prowler non collegato o non in modalità aggiornamento" };
        /// <summary>
        /// Ends in a space so a value can be concatenated straight after it: "Net Prowler update
        /// started at " + "12:00" gives "Net Prowler update started at 12:00".
        /// </summary>
        private string[] Net_Prowler_Update_Started_at = { "Net Prowler update started at ", "Actualización de Net Prowler iniciada el ", "Mise à jour du Net Prowler démarrée le ", "Net Prowler-Update gestartet am ", "Aggiornamento Net Prowler avviato il " };
        /// <summary>
        /// Also ends in a space, for the same direct concatenation of the finishing time as the
        /// start message.
        /// </summary>
        private string[] Net_Prowler_Update_Success_Finished_at = { "Net Prowler update finished successfully at ", "Actualización de Net Prowler finalizada correctamente el ", "Mise à jour du Net Prowler terminée avec succès le ", "Net Prowler-Update erfolgreich beendet am ", "Aggiornamento Net Prowler completato con successo il " };
        private string[] Network = { "Network", "Red", "Réseau", "Netzwerk", "Rete" };
        private string[] Network_Tester_IP_Address = { "Network Tester IP Address", "Dirección IP del probador de red", "Adresse IP du testeur réseau", "IP-Adresse des Netzwerktesters", "Indirizzo IP del tester di rete" };
        private string[] No_Net_Prowler_Detected = { "No Net Prowler Detected", "No se detectó ningún Net Prowler", "Aucun Net Prowler détecté", "Kein Net Prowler erkannt", "Nessun Net Prowler rilevato" };
        private string[] No_programming_file_chosen = { "No programming file chosen", "No se eligió ningún archivo de programación", "Aucun fichier de programmation choisi", "Keine Programmierdatei ausgewählt", "Nessun file di programmazione selezionato" };
        private string[] No_Remote = { "No Remote", "Sin remoto", "Sans distant", "Keine Gegenstelle", "Nessun remoto" };
        private string[] Open_File = { "Open File", "Abrir archivo", "Ouvrir un fichier", "Datei öffnen", "Apri file" };
        private string[] Option = { "Option", "Opción", "Option", "Option", "Opzione" };
        /// <summary>
        /// Only the word changes between columns in the pair tables; the pin numbers stay the same
        /// in every language.
        /// </summary>
        private string[] Pair_1_2 = { "Pair 1-2", "Par 1-2", "Paire 1-2", "Paar 1-2", "Coppia 1-2" };
        private string[] Pair_1_6 = { "Pair 1-6", "Par 1-6", "Paire 1-6", "Paar 1-6", "Coppia 1-6" };
        private string[] Pair_2_5 = { "Pair 2-5", "Par 2-5", "Paire 2-5", "Paar 2-5", "Coppia 2-5" };
        private string[] Pair_3_4 = { "Pair 3-4", "Par 3-4", "Paire 3-4", "Paar 3-4", "Coppia 3-4" };
        private string[] Pair_3_6 = { "Pair 3-6", "Par 3-6", "Paire 3-6", "Paar 3-6", "Coppia 3-6" };
        private string[] Pair_4_5 = { "Pair 4-5", "Par 4-5", "Paire 4-5", "Paar 4-5", "Coppia 4-5" };
        private string[] Pair_7_8 = { "Pair 7-8", "Par 7-8", "Paire 7-8", "Paar 7-8", "Coppia 7-8" };
        private string[] Pair_Order_Message = { "= Pair", "= Par", "= Paire", "= Paar", "= Coppia" };
        private string[] Pair_Pin = { "Pair/Pin", "Par/Pin", "Paire/Br.", "Paar/Pin", "Coppia/Pin" };
        private string[] Pairs_Found = { "Pairs Found", "Pares encontrados", "Paires trouvées", "Gefundene Paare", "Coppie trovate" };
        private string[] PASS = { "PASS", "PASA", "RÉUSSI", "OK", "SUPERATO" };
        private string[] Please_wait = { "Please wait while the Net Prowler enters update mode...\r\n", "Espere mientras el Net Prowler entra en modo de actualización...\r\n", "Veuillez patienter pendant que le Net Prowler passe en mode mise à jour...\r\n", "Bitte warten, bis der Net Prowler in den Update-Modus wechselt...\r\n", "Attendere mentre il Net Prowler entra in modalità aggiornamento...\r\n" };
        private string[] Print_image = { "Print image", "Imprimir imagen", "Imprimer l'image", "Bild drucken", "Stampa immagine" };
        /// <summary>
        /// Ends with ": " so a reason can follow it directly, whereas
        /// Program_failed_Communication_Error is already a complete message.
        /// </summary>
        private string[] Program_failed = { "Program failed: ", "Error de programación: ", "Échec de la programmation : ", "Programmierung fehlgeschlagen: ", "Programmazione non riuscita: " };
        private string[] Program_failed_Communication_Error = { "Program failed: communication error", "Error de programación: error de comunicación", "Échec de la programmation : erreur de communication", "Programmierung fehlgeschlagen: Kommunikationsfehler", "Programmazione non riuscita: errore di comunicazione" };
        private string[] Read_Net_Prowler = { "Read Net Prowler", "Leer Net Prowler", "Lire Net Prowler", "Net Prowler lesen", "Leggi Net Prowler" };
        private string[] Results_for_TCP = { "Results for TCP", "Resultados para TCP", "Résultats pour TCP", "Ergebnisse für TCP", "Risultati per TCP" };
        /// <summary>
        /// The English entry equals the result label's designer text; Results_for_TCP has no
        /// designer counterpart, so the label shows the UDP wording until code replaces it.
        /// </summary>
        private string[] Results_for_UDP = { "Results for UDP", "Resultados para UDP", "Résultats pour UDP", "Ergebnisse für UDP", "Risultati per UDP" };
        private string[] Save_File = { "Save File", "Guardar archivo", "Enregistrer le fichier", "Datei speichern", "Salva file" };
        private string[] Save_image = { "Save image", "Guardar imagen", "Enregistrer l'image", "Bild speichern", "Salva immagine" };
        private string[] select = { "Select", "Elegir", "Choisir", "Wählen", "Seleziona" };
        private string[] Short = { "Short", "Corto", "Court-circ.", "Kurzschl.", "Corto" };
        private string[] Split = { "Split", "Dividido", "Séparé", "Geteilt", "Diviso" };
        /// <summary>
        /// The English entry matches the Start button's designer text, so it should stay in step
        /// with that button.
        /// </summary>
        private string[] start_text = { "Start", "Iniciar", "Démarrer", "Starten", "Avvia" };
        private string[] Status_Log = { "Status Log", "Registro de estado", "Journal d'état", "Statusprotokoll", "Registro di stato" };
        private string[] Test_Name = { "Test Name", "Nombre de la prueba", "Nom du test", "Testname", "Nome test" };
        private string[] Test_Results = { "Test Results", "Resultados de la prueba", "Résultats du test", "Testergebnisse", "Risultati test" };
        private string[] Throuput_text = { "Throughput", "Rendimiento", "Débit", "Durchsatz", "Throughput" };
        private string[] Voice = { "Voice", "Voz", "Voix", "Telefon", "Voce" };
        private string[] VOP = { "VOP", "VdP", "VdP", "VOP", "VdP" };
        /// <summary>
        /// The English entry matches the Write Net Prowler button's designer text; like every table
        /// here it must keep exactly one entry per language, in the Language menu's order, for the
        /// shared index to hold.
        /// </summary>
        private string[] Write_Net_Prowler = { "Write Net Prowler", "Escribir Net Prowler", "Écrire Net Prowler", "Net Prowler schreiben", "Scrivi Net Prowler" };
        #endregion Language tables
    }
}
