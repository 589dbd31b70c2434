/*
 * Plain holder for a news category's name.
 */
using System;

namespace quasalin.Utility
{
    public class NewsCategoryDetails
    {
        public string CategoryName;
    }
}
