// Stand-in for the phone: starts the main activity as Android does, then hands it each typed line as a touch.
using System;
using ClotureSolbetixForms;
using ClotureSolbetixForms.Droid;

if (args.Length > 0)
    AppGlobals.AppInfoServer = AppGlobals.ScriptsServer = args[0];
var activity = new MainActivity();
activity.Launch();

for (string line; (line = Console.ReadLine()) != null;)
    activity.Touch(line);
