/*
 * Opens a fixed web address in Microsoft Edge as a standalone app window with its own profile
 * folder under local application data, or, when given the single argument --install, saves a
 * desktop shortcut to this executable and stops. Main locates Edge through Browser and takes
 * localized message text from T. A single catch turns any failure into a generic error box. Exit
 * code 0 means the shortcut was saved or Edge was started, and 1 means Edge was not found or
 * something threw.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

class EcuStudioOnline
{
    const string Url = "https://portal.example/ecu-studio/";
    /// <summary>
    /// Chooses a four-string table by the two-letter UI language code, with English for any
    /// language not listed, then indexes into it. Index 0 is the shortcut description, 1 the
    /// install confirmation, 2 the missing-Edge notice and 3 the generic failure. Any index outside
    /// 0–3 throws IndexOutOfRangeException.
    /// </summary>
    static string T(int index)
    {
        string l = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        string[] s;
        switch (l)
        {
            case "de": s = new[] { "OBRORO ECU Studio öffnen", "Die Desktop-Verknüpfung wurde erstellt. Bitte diesen Programmordner anschließend nicht verschieben.", "Zum Öffnen von OBRORO ECU Studio wird Microsoft Edge benötigt. Installiere oder aktualisiere Microsoft Edge und starte die App erneut.", "OBRORO ECU Studio konnte nicht geöffnet werden. Prüfe deine Windows-Berechtigungen und die Installation von Microsoft Edge." }; break;
            case "es": s = new[] { "Abrir OBRORO ECU Studio", "Se ha creado el acceso directo. No muevas esta carpeta después.", "OBRORO ECU Studio necesita Microsoft Edge. Instálalo o actualízalo y vuelve a abrir la aplicación.", "No se pudo abrir OBRORO ECU Studio. Comprueba los permisos de Windows y Microsoft Edge." }; break;
            case "pl": s = new[] { "Otwórz OBRORO ECU Studio", "Utworzono skrót na pulpicie. Nie przenoś tego folderu.", "OBRORO ECU Studio wymaga Microsoft Edge. Zainstaluj lub zaktualizuj go i uruchom aplikację ponownie.", "Nie udało się otworzyć OBRORO ECU Studio. Sprawdź uprawnienia Windows i instalację Microsoft Edge." }; break;
            case "fr": s = new[] { "Ouvrir OBRORO ECU Studio", "Le raccourci a été créé. Ne déplacez plus ce dossier.", "OBRORO ECU Studio nécessite Microsoft Edge. Installez-le ou mettez-le à jour, puis relancez l’application.", "Impossible d’ouvrir OBRORO ECU Studio. Vérifiez vos autorisations Windows et Microsoft Edge." }; break;
            case "tr": s = new[] { "OBRORO ECU Studio'i aç", "Masaüstü kısayolu oluşturuldu. Bu klasörü daha sonra taşıma.", "OBRORO ECU Studio için Microsoft Edge gerekir. Yükle veya güncelle, ardından uygulamayı tekrar aç.", "OBRORO ECU Studio açılamadı. Windows izinlerini ve Microsoft Edge kurulumunu kontrol et." }; break;
            case "ru": s = new[] { "Открыть OBRORO ECU Studio", "Ярлык создан. Не перемещайте эту папку после создания ярлыка.", "Для OBRORO ECU Studio нужен Microsoft Edge. Установите или обновите его и запустите приложение снова.", "Не удалось открыть OBRORO ECU Studio. Проверьте разрешения Windows и установку Microsoft Edge." }; break;
            default: s = new[] { "Open OBRORO ECU Studio", "Desktop shortcut created. Please do not move this folder afterwards.", "OBRORO ECU Studio requires Microsoft Edge. Install or update Microsoft Edge and start the app again.", "OBRORO ECU Studio could not be opened. Check your Windows permissions and Microsoft Edge installation." }; break;
        }
        return s[index];
    }
    // Prefer the real installed Microsoft Edge browser.
    static string Browser()
    {
        // Roots are checked in order: ProgramFiles(x86), then ProgramFiles, then the per-user
        // local app data folder. The first existing msedge.exe wins, and unset variables come back
        // null and are skipped.
        string[] roots = { Environment.GetEnvironmentVariable("ProgramFiles(x86)"), Environment.GetEnvironmentVariable("ProgramFiles"), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) };
        foreach (var r in roots)
        {
            if (string.IsNullOrEmpty(r)) continue;
            var x = Path.Combine(r, "Microsoft\\Edge\\Application\\msedge.exe");
            if (File.Exists(x)) return x;
        }
        return null;
    }
    /// <summary>
    /// Wrapping in double quotes keeps a path with spaces as one command-line argument.
    /// </summary>
    static string Quote(string s)
    {
        return "\"" + s + "\"";
    }
    [STAThread]
    static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        try
        {
            string self = Assembly.GetExecutingAssembly().Location;
            string browser = Browser();
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBRORO", "ECUStudioOnline", "Browserprofil");
            // Install mode needs exactly one argument, and any other argument list falls through
            // to launching. It runs before the Edge check, so the shortcut can be created even on
            // a machine without Edge.
            if (args.Length == 1 && args[0] == "--install")
            {
                // WScript.Shell is created by ProgID through late binding, so dynamic resolves
                // CreateShortcut and the shortcut properties at runtime. The target is the
                // executable's current path, which is why moving the folder later breaks the
                // shortcut.
                Type shellType = Type.GetTypeFromProgID("WScript.Shell");
                dynamic shell = Activator.CreateInstance(shellType);
                dynamic sc = shell.CreateShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "OBRORO ECU Studio.lnk"));
                sc.TargetPath = self;
                sc.WorkingDirectory = Path.GetDirectoryName(self);
                // The suffix ",0" selects the first icon resource in the executable.
                sc.IconLocation = self + ",0";
                sc.Description = T(0);
                sc.Save();
                MessageBox.Show(T(1), "OBRORO ECU Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            if (browser == null)
            {
                MessageBox.Show(T(2), "OBRORO ECU Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 1;
            }
            // CreateDirectory also creates the missing parent folders and does nothing if the
            // folder already exists.
            Directory.CreateDirectory(data);
            // --app opens the page without browser UI, and --user-data-dir keeps this profile
            // apart from the user's normal Edge profile. The remaining flags suppress the
            // first-run screen, the default-browser prompt and extensions.
            var info = new ProcessStartInfo(browser, "--app=" + Quote(Url) + " --user-data-dir=" + Quote(data) + " --no-first-run --no-default-browser-check --disable-extensions");
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.WorkingDirectory = Path.GetDirectoryName(self);
            // Start does not wait for Edge, so the launcher returns 0 while the browser keeps
            // running.
            Process.Start(info);
            return 0;
        }
        catch (Exception)
        {
            // This path is reached on any exception, including COM errors from the shortcut step.
            MessageBox.Show(T(3), "OBRORO ECU Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}
