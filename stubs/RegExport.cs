// Stand-in for Windows' reg.exe, which this machine lacks: the program behind stubs/reg. It serves
// `reg export "<key>" "<file>" /y` from Mono's registry store, writing the key and its subkeys
// with their values as .reg text, and fails for a key that does not exist.
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Text;

public static class RegExport
{
    public static int Main(string[] args)
    {
        // The /y switch is never checked and an existing file is always overwritten, which reg.exe
        // does only with /y.
        if (args.Length < 3 || !args[0].Equals("export", StringComparison.OrdinalIgnoreCase))
        {
            Console.Error.WriteLine("ERROR: this stand-in serves only reg export <key> <file> /y");
            return 1;
        }

        var separator = args[1].IndexOf('\\');
        var hiveName = separator < 0 ? args[1] : args[1].Substring(0, separator);
        // Roots other than HKEY_CURRENT_USER or HKCU become HKEY_LOCAL_MACHINE; reg.exe serves
        // other roots too.
        var hive = hiveName == "HKEY_CURRENT_USER" || hiveName == "HKCU" ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
        using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
        using (var key = separator < 0 ? baseKey : baseKey.OpenSubKey(args[1].Substring(separator + 1)))
        {
            if (key == null)
            {
                Console.Error.WriteLine("ERROR: The system was unable to find the specified registry key or value.");
                return 1;
            }

            var text = new StringBuilder("Windows Registry Editor Version 5.00\r\n");
            writeKey(key, args[1], text);
            File.WriteAllText(args[2], text.ToString(), Encoding.Unicode);
            return 0;
        }
    }

    private static void writeKey(RegistryKey key, string name, StringBuilder text)
    {
        text.Append("\r\n[").Append(name).Append("]\r\n");
        foreach (var valueName in key.GetValueNames())
        {
            text.Append(valueName == string.Empty ? "@" : quote(valueName)).Append('=').Append(formatValue(key, valueName)).Append("\r\n");
        }

        foreach (var subkeyName in key.GetSubKeyNames())
        {
            using (var subkey = key.OpenSubKey(subkeyName))
            {
                writeKey(subkey, name + "\\" + subkeyName, text);
            }
        }
    }

    private static string formatValue(RegistryKey key, string valueName)
    {
        var value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
        switch (key.GetValueKind(valueName))
        {
            case RegistryValueKind.String:
                return quote((string)value);
            case RegistryValueKind.DWord:
                return "dword:" + ((int)value).ToString("x8");
            case RegistryValueKind.QWord:
                return hex("hex(b)", BitConverter.GetBytes((long)value));
            case RegistryValueKind.ExpandString:
                return hex("hex(2)", Encoding.Unicode.GetBytes((string)value + "\0"));
            case RegistryValueKind.MultiString:
                return hex("hex(7)", Encoding.Unicode.GetBytes(string.Join("\0", (string[])value) + "\0\0"));
            default:
                return hex("hex", (byte[])value);
        }
    }

    private static string quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    private static string hex(string prefix, byte[] bytes)
    {
        // Hex data stays on one line, while reg.exe wraps long lines with a trailing backslash.
        return prefix + ":" + string.Join(",", bytes.Select(x => x.ToString("x2")));
    }
}
