#region Using directives

using System;
using System.Threading;

#endregion


namespace FENVIVIK.DRSS.Util
{
  /// <summary>
  /// The body of a thread made by <see cref="ThreadWithArgumentsFactory"/>.
  /// </summary>
  public delegate void ThreadWithArgumentsStart( object objArgument );


  /// <summary>
  /// Makes threads whose body is called with an argument given when the thread is made.
  /// </summary>
  public class ThreadWithArgumentsFactory
  {
    private ThreadWithArgumentsStart twasStart;
    private object objArgument;

    private ThreadWithArgumentsFactory( ThreadWithArgumentsStart twasStart,
                                        object objArgument )
    {
      this.twasStart = twasStart;
      this.objArgument = objArgument;
    }


    /// <summary>
    /// Returns an unstarted thread that, once started, calls twasStart with objArgument.
    /// </summary>
    public static Thread CreateThread( ThreadWithArgumentsStart twasStart,
                                       object objArgument )
    {
      return new Thread( new ThreadStart( new ThreadWithArgumentsFactory( twasStart, objArgument ).Run ) );
    }


    private void Run()
    {
      twasStart( objArgument );
    }
  } // class ThreadWithArgumentsFactory
} // namespace FENVIVIK.DRSS.Util
