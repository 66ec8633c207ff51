// Stand-in for BeOpen.Front.UI: runs an action on a UI thread (STA, as WPF needs) and waits for it.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

#nullable enable
namespace BeOpen.Front.UI;

public static class UiDispatcher
{
    public static void DispatcherCallback(Action action)
    {
        Exception? error = null;
        var thread = new Thread(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                error = e;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error is not null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }
}
