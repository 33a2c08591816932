using System;
using EnzoUnifiedWiX;
using Microsoft.Deployment.WindowsInstaller;

// Does the installer's part: a session on a handle, USER_PASSWORD set, the custom action run.
class Program
{
    static void Main(string[] args)
    {
        var session = Session.FromHandle((IntPtr)1, false);
        session["USER_PASSWORD"] = args[0];
        Console.WriteLine(CustomActions.EncryptPassword(session));
        Console.WriteLine("SA_PASSWORD_HASH=" + session["SA_PASSWORD_HASH"]);
    }
}
