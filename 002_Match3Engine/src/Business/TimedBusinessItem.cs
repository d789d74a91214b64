/*
 * Base for businesses that become ready after a per-level duration. startTime marks the last build
 * or collection, and Ready, GetLeftTime and the subclasses compare it with
 * DateTimeUtils.GetCurrentTime.
 */
using Business;
using System;

namespace Business
{
    public abstract class TimedBusinessItem : BusinessItem
    {
        //время старта 
        public int startTime;   
        public int[] time;
        //Bool не используется 
        public bool full;   

        public override bool Ready()
        {
            if (state == State.Built)
            {
                // For example, with startTime 1000 and time[level] 600, at 1500 the elapsed 500
                // falls short, so it is not ready and GetLeftTime returns 100; from 1600 on it is
                // ready.
                if (DateTimeUtils.GetCurrentTime() - startTime >= GetTime())
                {
                    return true;
                }
                return false;
            }
            return false;
        }    

        //get time of current level
        public virtual int GetTime()
        {
            return time[level];
        }

        public int GetLeftTime()
        {
            return (startTime + GetTime()) - DateTimeUtils.GetCurrentTime();
        }

        public override void OnBuildAction()
        {
            base.OnBuildAction();
            startTime = DateTimeUtils.GetCurrentTime();
        }

        //on click event
        public override void Action()
        {
            base.Action();
        }

        public override void CloudAction() 
        {
            base.CloudAction();
        }
    }
}
