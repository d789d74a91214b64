/*
 * Base for businesses that can be used a limited number of times per calendar day; Ready both
 * resets and checks the daily counter, which DailyCurrencyBusiness increments after each payout.
 */
using UnityEngine;
using System;
using Business;

namespace Business
{
    public abstract class DailyBusinessItem : BusinessItem
    {
        //days of month
        public int day;
        //count of actions completed today
        public int counter;
        //max count of completing action
        public int maxCount;

        public override bool Ready()
        {
            DateTime now = DateTime.Now;
          
            // Compares only the day of the month; a change resets counter, so Ready has this side
            // effect even when it is only queried.
            if (now.Day != day)
            {
                day = DateTime.Now.Day;
                counter = 0;
            }
            if (counter < maxCount)
            {

                return true;
            }
            else
            {

                return false;
            }
        }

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
