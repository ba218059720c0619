/*
 * Maps a locale code and a double to a PluralCase through two public dispatchers, one for cardinal
 * and one for ordinal categories. Each dispatcher compares the code against fixed lists of literal
 * strings and hands the value to one private numbered rule; a code found in no list gets Other.
 * Every rule first derives its operands from NumberHelpers: n from AbsoluteValue, i from
 * IntegerValue, v from VisibleFractionalDigits and f from FractionalValue. It then tests them in a
 * fixed chain of if branches, so the earlier category wins when two conditions could both hold.
 * The class has no fields, so calls share no state.
 */
namespace CLDRPlurals
{
    /// <summary>
    /// Provides cardinal and ordinal plural rules for languages
    /// defined in the Unicode Common Locale data Repository.
    /// </summary>
    /// <seealso href="http://cldr.unicode.org/index/cldr-spec/plural-rules" />
    public static class NumberPlurals
    {
        /// <summary>
        /// Returns Other for every input without reading the value; the cardinal dispatcher routes
        /// its first locale list here.
        /// </summary>
        static PluralCase GetCardinalPluralCase_0(double number)  {
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Either test alone gives One: an input with i = 0 gives One whatever n is, and n = 1
        /// gives One. An input with i = 1 and n = 1.5 meets neither test and gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_1(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            // i is read from the signed number, while n comes through AbsoluteValue; the rules in
            // this class mix both forms in the same way.
            int i = NumberHelpers.IntegerValue(number);
            if ((i == ((int)(0))) || (n == ((double)(1))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Looks only at i, so the fraction never matters: inputs with i = 0 or i = 1 give One, and
        /// an input with i = 2 gives Other whatever its v or f.
        /// </summary>
        static PluralCase GetCardinalPluralCase_2(double number) {
            int i = NumberHelpers.IntegerValue(number);
            if ((i == ((int)(0))) || (i == ((int)(1))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Needs both i = 1 and v = 0. An input with i = 1 and any visible fraction digit, such as
        /// v = 1, gives Other, as does i = 0.
        /// </summary>
        static PluralCase GetCardinalPluralCase_3(double number) {
            int i = NumberHelpers.IntegerValue(number);
            // Every call to VisibleFractionalDigits in this class passes true as its second
            // argument.
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((i == ((int)(1))) && (v == ((int)(0)))) {
                return PluralCase.One;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// One when n is exactly 0 or 1, or when i = 0 together with f = 1. An input with i = 0 and
        /// f = 5 gives Other, and whole values other than 0 and 1 fail all three tests.
        /// </summary>
        static PluralCase GetCardinalPluralCase_4(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (((n == ((double)(0))) || (n == ((double)(1)))) || ((i == ((int)(0))) && (f == ((int)(1)))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// The range test runs on the double n, so fractions inside it count: n = 0.5 gives One,
        /// while n = 1.5 gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_5(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if ((n >= ((double)(0))) && (n <= ((double)(1))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Two closed double ranges give One, [0, 1] and [11, 99]. n = 50.5 lies in the second
        /// range and gives One; n = 2, 10 and 100 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_6(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (((n >= ((double)(0))) && (n <= ((double)(1)))) || ((n >= ((double)(11))) && (n <= ((double)(99))))) {
                return PluralCase.One;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Only n exactly equal to 1 gives One; 0, 2 and 1.5 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_7(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(1))) {
                return PluralCase.One;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Three routes lead to One: n = 1, i = 1 with any fraction, or i = 0 with a nonzero f. So
        /// i = 1 with f = 5 gives One, i = 0 with f = 0 gives Other, and i = 2 gives Other whatever
        /// f is.
        /// </summary>
        static PluralCase GetCardinalPluralCase_8(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if ((n == ((double)(1))) || ((f != ((int)(0))) && (i == ((int)(0)))) || (i == ((int)(1))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Combines an integer arm (f = 0, i ending in 1 but not in 11) with a fraction arm (f
        /// ending in 1 but not in 11). i = 21 with f = 0 gives One, and i = 11 gives Other. i = 0
        /// with f = 1 gives One, because the second arm never looks at i.
        /// </summary>
        static PluralCase GetCardinalPluralCase_9(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (((f == ((int)(0))) && ((i % 10) == ((int)(1))) && ((i % 100) != ((int)(11)))) || (((f % 10) == ((int)(1))) && ((f % 100) != ((int)(11)))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Same shape as rule 9, but the integer arm is gated on v = 0 instead of f = 0. An input
        /// with v = 1 and f = 0 therefore cannot reach One through its i, even when i = 21.
        /// </summary>
        static PluralCase GetCardinalPluralCase_10(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            int f = NumberHelpers.FractionalValue(number);
            if (((v == ((int)(0))) && ((i % 10) == ((int)(1))) && ((i % 100) != ((int)(11)))) || (((f % 10) == ((int)(1))) && ((f % 100) != ((int)(11)))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Five alternatives are ORed, so One is the common result. They are: i = 1 with v = 0; i =
        /// 2; i = 3; any v = 0 value whose i does not end in 4, 6 or 9; or any v != 0 value whose f
        /// does not end in 4, 6 or 9. Only endings of 4, 6 and 9 reach Other, for example i = 14
        /// with v = 0, or v = 1 with f = 6. i = 2 and i = 3 give One even with a visible fraction.
        /// </summary>
        static PluralCase GetCardinalPluralCase_11(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            int f = NumberHelpers.FractionalValue(number);
            if (((v == ((int)(0))) && (i == ((int)(1)))) || (i == ((int)(2))) || (i == ((int)(3))) || ((v == ((int)(0))) && ((i % 10) != ((int)(4))) && ((i % 10) != ((int)(6))) && ((i % 10) != ((int)(9)))) || ((v != ((int)(0))) && ((f % 10) != ((int)(4))) && ((f % 10) != ((int)(6))) && ((f % 10) != ((int)(9)))))
            {
                return PluralCase.One;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Zero is tested before One, so a value that matches both gets Zero. Zero takes n ending
        /// in 0, n % 100 in [11, 19], or v = 2 with f % 100 in [11, 19].
        /// </summary>
        static PluralCase GetCardinalPluralCase_12(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            int f = NumberHelpers.FractionalValue(number);
            // On a double, % keeps the fraction. n = 10.5 gives n % 10 = 0.5 and misses the
            // ending-0 test, while n = 110 gives 0 and returns Zero.
            if (((n % 10) == ((double)(0))) || (((n % 100) >= ((double)(11))) && ((n % 100) <= ((double)(19)))) || ((v == ((int)(2))) && ((f % 100) >= ((int)(11))) && ((f % 100) <= ((int)(19)))))
            {
                return PluralCase.Zero;
            }
            else {
                {
                    // n = 21 gives One through the first arm; n = 11 never gets here, because Zero
                    // took it. The last arm accepts any v other than 2 whose f ends in 1, with no
                    // teen exclusion, so v = 1 with f = 1 gives One.
                    if ((((n % 10) == ((double)(1))) && ((n % 100) != ((double)(11)))) || ((v == ((int)(2))) && ((f % 10) == ((int)(1))) && ((f % 100) != ((int)(11)))) || ((v != ((int)(2))) && ((f % 10) == ((int)(1)))))
                    {
                        return PluralCase.One;
                    }
                    else
                    {
                        return PluralCase.Other;
                    }
                }
            }
        }
        /// <summary>
        /// n = 0 is answered with Zero first. After that, any input with i = 0 or i = 1 gives One,
        /// so i = 1 with a fraction still gives One, and i = 2 gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_13(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            if (n == ((double)(0))) {
                return PluralCase.Zero;
            } else {
                {
                    if ((i == ((int)(0))) || ((i == ((int)(1))) && (n != ((double)(0))))) {
                        return PluralCase.One;
                    } else {
                        return PluralCase.Other;
                    }
                }
            }
        }
        /// <summary>
        /// Exact double matches only: n = 0 gives Zero, n = 1 gives One, and every other n,
        /// including 0.5, gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_14(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(0))) {
                return PluralCase.Zero;
            } else {
                {
                    if (n == ((double)(1))) {
                        return PluralCase.One;
                    } else {
                        return PluralCase.Other;
                    }
                }
            }
        }
        /// <summary>
        /// One goes to i = 1 with no visible fraction digits or to i = 0 with some; Two goes only
        /// to i = 2 with v = 0. i = 1 with v = 1 falls past both and gives Other, and so does i = 2
        /// with v = 1.
        /// </summary>
        static PluralCase GetCardinalPluralCase_15(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if (((i == ((int)(1))) && (v == ((int)(0)))) || ((i == ((int)(0))) && (v != ((int)(0)))))
            {
                return PluralCase.One;
            }
            else
            {
                {
                    if ((i == ((int)(2))) && (v == ((int)(0)))) {
                        return PluralCase.Two;
                    } else {
                        return PluralCase.Other;
                    }
                }
            }
        }
        /// <summary>
        /// n = 1 gives One and n = 2 gives Two; every other n, whole or fractional, gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_16(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(1))) {
                return PluralCase.One;
            } else {
                {
                    if (n == ((double)(2))) {
                        return PluralCase.Two;
                    } else {
                        return PluralCase.Other;
                    }
                }
            }
        }
        /// <summary>
        /// One covers n = 1 and any input with i = 0, and it is checked first. Few is a double
        /// range, so n = 2, 10 and 2.5 give Few, while n = 10.5 and 11 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_17(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            if ((n == ((double)(1))) || (i == ((int)(0)))) {
                return PluralCase.One;
            } else if ((n >= ((double)(2))) && (n <= ((double)(10))))
            {
                return PluralCase.Few;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// i = 1 with v = 0 gives One first. Few then takes any input with visible fraction digits,
        /// n = 0, or n other than 1 with n % 100 in [1, 19]. So i = 1 with v = 1 misses One and
        /// lands in Few through v. n = 105 leaves a remainder of 5 and gives Few, while n = 120
        /// leaves 20 and gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_18(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((i == ((int)(1))) && (v == ((int)(0)))) {
                return PluralCase.One;
            } else if ((v != ((int)(0))) || (n == ((double)(0))) || ((n != ((double)(1))) && ((n % 100) >= ((double)(1))) && ((n % 100) <= ((double)(19))))) {
                return PluralCase.Few;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// One and Few each pair an integer arm gated on v = 0 with an f arm that ignores both v
        /// and i. Few wants an ending of 2 to 4 outside 12 to 14: i = 23 with v = 0 gives Few, and
        /// i = 13 gives Other. i = 21 with v = 1 and f = 2 fails One and gets Few through its f.
        /// </summary>
        static PluralCase GetCardinalPluralCase_19(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            int f = NumberHelpers.FractionalValue(number);
            if (((v == ((int)(0))) && ((i % 10) == ((int)(1))) && ((i % 100) != ((int)(11)))) || (((f % 10) == ((int)(1))) && ((f % 100) != ((int)(11))))) {
                return PluralCase.One;
            } else if (((v == ((int)(0))) && ((i % 10) >= ((int)(2))) && ((i % 10) <= ((int)(4))) && (((i % 100) < ((int)(12))) || ((i % 100) > ((int)(14))))) || (((f % 10) >= ((int)(2))) && ((f % 10) <= ((int)(4))) && (((f % 100) < ((int)(12))) || ((f % 100) > ((int)(14)))))) {
                return PluralCase.Few;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// i = 0 or i = 1 gives One whatever the fraction. Otherwise a nonzero multiple of 1000000
        /// with v = 0 gives Many. i = 2000000 with v = 0 gives Many, the same i with v = 1 gives
        /// Other, and i = 1500000 gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_20(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            {
                if ((i == ((int)(0))) || (i == ((int)(1)))) {
                    return PluralCase.One;
                } else if ((i != ((int)(0))) && ((i % 1000000) == ((int)(0))) && (v == ((int)(0)))) {
                    return PluralCase.Many;
                } else {
                    return PluralCase.Other;
                }
            }
        }
        /// <summary>
        /// Reached only for the exact code pt, while pt_PT goes to rule 22. The two differ for i =
        /// 0, and for i = 1 with visible fraction digits: here both give One.
        /// </summary>
        static PluralCase GetCardinalPluralCase_21(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            {
                // Same as rule 20 but written as a range; 0 and 1 give One, whole millions give
                // Many and everything else gives Other.
                if ((i >= ((int)(0))) && (i <= ((int)(1)))) {
                    return PluralCase.One;
                } else if ((i != ((int)(0))) && ((i % 1000000) == ((int)(0))) && (v == ((int)(0)))) {
                    return PluralCase.Many;
                } else {
                    return PluralCase.Other;
                }
            }
        }
        /// <summary>
        /// Unlike rule 20, i = 0 does not give One, and neither does i = 1 with visible fraction
        /// digits. i = 1 with v = 1 goes on to the Many test, fails it because v is not 0, and
        /// returns Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_22(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            {
                if ((i == ((int)(1))) && (v == ((int)(0)))) {
                    return PluralCase.One;
                } else if ((i != ((int)(0))) && ((i % 1000000) == ((int)(0))) && (v == ((int)(0)))) {
                    return PluralCase.Many;
                } else {
                    // 1 with v == 0 gives One; whole millions give Many and every other value
                    // gives Other.
                    return PluralCase.Other;
                }
            }
        }
        /// <summary>
        /// The One test reads the double n, while the Many test reads i and v. n = 1 is therefore
        /// answered before the million check, and i = 1000000 with v = 0 gives Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_23(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            {
                if (n == ((double)(1))) {
                    return PluralCase.One;
                } else if ((i != ((int)(0))) && ((i % 1000000) == ((int)(0))) && (v == ((int)(0)))) {
                    return PluralCase.Many;
                } else {
                    // Only n == 1 gives One; whole millions give Many, and 0, 2 and 1.5 give Other.
                    return PluralCase.Other;
                }
            }
        }
        /// <summary>
        /// 1 and 11 give One, and 2 and 12 give Two, as exact matches. Few uses double ranges, so 3
        /// to 10 and 13 to 19, including 3.5 and 13.5, give Few; 0, 10.5 and 20 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_24(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if ((n == ((double)(1))) || (n == ((double)(11))))
            {
                return PluralCase.One;
            }
            else if ((n == ((double)(2))) || (n == ((double)(12))))
            {
                return PluralCase.Two;
            }
            else if (((n >= ((double)(3))) && (n <= ((double)(10)))) || ((n >= ((double)(13))) && (n <= ((double)(19)))))
            {
                return PluralCase.Few;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// When v = 0, the last two digits of i decide: i = 101 gives One, 102 gives Two, 103 and
        /// 104 give Few, and 111 gives Other. Any input with v != 0 skips One and Two and always
        /// ends in Few.
        /// </summary>
        static PluralCase GetCardinalPluralCase_25(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((v == ((int)(0))) && ((i % 100) == ((int)(1)))) {
                return PluralCase.One;
            } else if ((v == ((int)(0))) && ((i % 100) == ((int)(2)))) {
                return PluralCase.Two;
            } else if (((v == ((int)(0))) && ((i % 100) >= ((int)(3))) && ((i % 100) <= ((int)(4)))) || (v != ((int)(0))))
            {
                return PluralCase.Few;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Like rule 25, but each case adds an f arm that ignores v: f % 100 of 1, 2, or 3 to 4
        /// selects One, Two or Few. An input with v = 1 and f = 5 matches no arm and gives Other,
        /// whereas rule 25 would give Few.
        /// </summary>
        static PluralCase GetCardinalPluralCase_26(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            int f = NumberHelpers.FractionalValue(number);
            if (((v == ((int)(0))) && ((i % 100) == ((int)(1)))) || ((f % 100) == ((int)(1)))) {
                return PluralCase.One;
            } else if (((v == ((int)(0))) && ((i % 100) == ((int)(2)))) || ((f % 100) == ((int)(2)))) {
                return PluralCase.Two;
            } else if (((v == ((int)(0))) && ((i % 100) >= ((int)(3))) && ((i % 100) <= ((int)(4)))) || (((f % 100) >= ((int)(3))) && ((f % 100) <= ((int)(4)))))
            {
                return PluralCase.Few;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// i = 1 and i = 2 to 4 need v = 0 to give One and Few. Any visible fraction then gives
        /// Many, so i = 3 with v = 1 gives Many. Whole values with i = 0 or i of 5 and above give
        /// Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_27(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((i == ((int)(1))) && (v == ((int)(0)))) {
                return PluralCase.One;
            } else if ((i >= ((int)(2))) && (i <= ((int)(4))) && (v == ((int)(0)))) {
                return PluralCase.Few;
            } else if (v != ((int)(0))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Every branch needs v = 0, so any input with visible fraction digits gives Other. For
        /// whole inputs, i = 1 gives One, and endings of 2 to 4 outside 12 to 14 give Few, so 22
        /// gives Few while 12 gives Many. Endings 0 and 1 (apart from i = 1), 5 to 9, and 12 to 14
        /// give Many, so i = 21 gives Many. With v = 0 and i &gt;= 0, every last digit lands in one
        /// of the three named cases.
        /// </summary>
        static PluralCase GetCardinalPluralCase_28(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((i == ((int)(1))) && (v == ((int)(0)))) {
                return PluralCase.One;
            } else if ((v == ((int)(0))) && ((i % 10) >= ((int)(2))) && ((i % 10) <= ((int)(4))) && (((i % 100) < ((int)(12))) || ((i % 100) > ((int)(14)))))
            {
                return PluralCase.Few;
            }
            else if (((v == ((int)(0))) && (i != ((int)(1))) && ((i % 10) >= ((int)(0))) && ((i % 10) <= ((int)(1)))) || ((v == ((int)(0))) && ((i % 10) >= ((int)(5))) && ((i % 10) <= ((int)(9)))) || ((v == ((int)(0))) && ((i % 100) >= ((int)(12))) && ((i % 100) <= ((int)(14))))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// All tests run on the double n, where % keeps the fraction. n = 21 gives One, n = 2.5 has
        /// n % 10 = 2.5 and gives Few, and n = 11 gives Many. n = 1.5 leaves 1.5, matches no
        /// branch, and gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_29(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (((n % 10) == ((double)(1))) && ((n % 100) != ((double)(11)))) {
                return PluralCase.One;
            } else if (((n % 10) >= ((double)(2))) && ((n % 10) <= ((double)(4))) && (((n % 100) < ((double)(12))) || ((n % 100) > ((double)(14)))))
            {
                return PluralCase.Few;
            }
            else if (((n % 10) == ((double)(0))) || (((n % 10) >= ((double)(5))) && ((n % 10) <= ((double)(9)))) || (((n % 100) >= ((double)(11))) && ((n % 100) <= ((double)(14)))))
            {
                return PluralCase.Many;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// One and Few read n and exclude n % 100 from 11 to 19; Many is reachable only through a
        /// nonzero f. n = 21 gives One, n = 5 gives Few and n = 15 gives Other. n = 5.5 has n % 10
        /// = 5.5, which lies in [2, 9], so it gives Few before Many is tested. n = 1.5 misses both
        /// tests and, with f != 0, gives Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_30(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (((n % 10) == ((double)(1))) && (((n % 100) < ((double)(11))) || ((n % 100) > ((double)(19)))))
            {
                return PluralCase.One;
            }
            else if (((n % 10) >= ((double)(2))) && ((n % 10) <= ((double)(9))) && (((n % 100) < ((double)(11))) || ((n % 100) > ((double)(19)))))
            {
                return PluralCase.Few;
            }
            else if (f != ((int)(0))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Same digit logic as rule 29, but on the int i and with every branch gated on v = 0, so
        /// any visible fraction gives Other. i = 21 gives One, i = 22 gives Few, and i = 25, 11 and
        /// 20 give Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_31(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((v == ((int)(0))) && ((i % 10) == ((int)(1))) && ((i % 100) != ((int)(11)))) {
                return PluralCase.One;
            } else if ((v == ((int)(0))) && ((i % 10) >= ((int)(2))) && ((i % 10) <= ((int)(4))) && (((i % 100) < ((int)(12))) || ((i % 100) > ((int)(14)))))
            {
                return PluralCase.Few;
            }
            else if (((v == ((int)(0))) && ((i % 10) == ((int)(0)))) || ((v == ((int)(0))) && ((i % 10) >= ((int)(5))) && ((i % 10) <= ((int)(9)))) || ((v == ((int)(0))) && ((i % 100) >= ((int)(11))) && ((i % 100) <= ((int)(14)))))
            {
                return PluralCase.Many;
            }
            else
            {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Endings 1 and 2 give One and Two, except when the tens digit is 1, 7 or 9 (11, 71, 91
        /// and 12, 72, 92). Few takes endings 3, 4 or 9 whose n % 100 lies outside 10–19, 70–79 and
        /// 90–99: n = 23 gives Few and n = 73 gives Other. Many is any nonzero multiple of 1000000,
        /// and n = 0 gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_32(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (((n % 10) == ((double)(1))) && ((n % 100) != ((double)(11))) && ((n % 100) != ((double)(71))) && ((n % 100) != ((double)(91)))) {
                return PluralCase.One;
            } else if (((n % 10) == ((double)(2))) && ((n % 100) != ((double)(12))) && ((n % 100) != ((double)(72))) && ((n % 100) != ((double)(92))))
            {
                return PluralCase.Two;
            }
            else if (((((n % 10) >= ((double)(3))) && ((n % 10) <= ((double)(4)))) || ((n % 10) == ((double)(9)))) && (((n % 100) < ((double)(10))) || ((n % 100) > ((double)(19)))) && (((n % 100) < ((double)(70))) || ((n % 100) > ((double)(79)))) && (((n % 100) < ((double)(90))) || ((n % 100) > ((double)(99)))))
            {
                return PluralCase.Few;
            }
            else if ((n != ((double)(0))) && ((n % 1000000) == ((double)(0)))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Exact 1 and 2 are tested before the ranges, so n = 102 (remainder 2) falls through to
        /// Other rather than Two. n = 0 or n % 100 in [3, 10] gives Few, for example 103, and [11,
        /// 19] gives Many, for example 111.
        /// </summary>
        static PluralCase GetCardinalPluralCase_33(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(1))) {
                return PluralCase.One;
            } else if (n == ((double)(2))) {
                return PluralCase.Two;
            } else if ((n == ((double)(0))) || (((n % 100) >= ((double)(3))) && ((n % 100) <= ((double)(10))))) {
                return PluralCase.Few;
            } else if (((n % 100) >= ((double)(11))) && ((n % 100) <= ((double)(19)))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Ranges on the double n run upward: 3 to 6 gives Few and 7 to 10 gives Many. n = 6.5 lies
        /// in neither range and gives Other, as do 0 and 11.
        /// </summary>
        static PluralCase GetCardinalPluralCase_34(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(1))) {
                return PluralCase.One;
            } else if (n == ((double)(2))) {
                return PluralCase.Two;
            } else if ((n >= ((double)(3))) && (n <= ((double)(6)))) {
                return PluralCase.Few;
            } else if ((n >= ((double)(7))) && (n <= ((double)(10)))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// One and Two need v = 0 and read only the last digit of i, so i = 11 gives One and i = 12
        /// gives Two. In the Few test only the i % 100 == 0 arm checks v, so endings 20, 40, 60 and
        /// 80 give Few whatever v is. Remaining inputs with v != 0 give Many, and whole values such
        /// as 3 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_35(double number) {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, ((bool)(true)));
            if ((v == ((int)(0))) && ((i % 10) == ((int)(1)))) {
                return PluralCase.One;
            } else if ((v == ((int)(0))) && ((i % 10) == ((int)(2))))
            {
                return PluralCase.Two;
            }
            else if (((v == ((int)(0))) && ((i % 100) == ((int)(0)))) || ((i % 100) == ((int)(20))) || ((i % 100) == ((int)(40))) || ((i % 100) == ((int)(60))) || ((i % 100) == ((int)(80))))
            {
                return PluralCase.Few;
            }
            else if (v != ((int)(0))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// 0 and 1 are exact tests placed first, so n = 1 never reaches the Many arm. Two covers
        /// endings 2, 22, 42, 62 and 82, plus several thousands patterns built on n % 1000, n %
        /// 100000 and n % 1000000. n = 101 leaves a remainder of 1 and gives Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_36(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(0))) {
                return PluralCase.Zero;
            } else if (n == ((double)(1))) {
                return PluralCase.One;
            } else if (((n % 100) == ((double)(2))) || ((n % 100) == ((double)(22))) || ((n % 100) == ((double)(42))) || ((n % 100) == ((double)(62))) || ((n % 100) == ((double)(82))) || (((n % 1000) == ((double)(0))) && ((n % 100000) >= ((double)(1000))) && ((n % 100000) <= ((double)(20000)))) || ((n % 100000) == ((double)(40000))) || ((n % 100000) == ((double)(60000))) || ((n % 100000) == ((double)(80000))) || ((n != ((double)(0))) && ((n % 1000000) == ((double)(100000))))) {
                return PluralCase.Two;
            }
            else if (((n % 100) == ((double)(3))) || ((n % 100) == ((double)(23))) || ((n % 100) == ((double)(43))) || ((n % 100) == ((double)(63))) || ((n % 100) == ((double)(83))))
            {
                return PluralCase.Few;
            }
            else if (((n != ((double)(1))) && ((n % 100) == ((double)(1)))) || ((n % 100) == ((double)(21))) || ((n % 100) == ((double)(41))) || ((n % 100) == ((double)(61))) || ((n % 100) == ((double)(81))))
            {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Exact 0, 1 and 2 come first, and the rest go by n % 100. So 103 gives Few and 111 gives
        /// Many. 100, 101 and 102 give Other, since their remainders 0, 1 and 2 lie outside both
        /// ranges.
        /// </summary>
        static PluralCase GetCardinalPluralCase_37(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(0))) {
                return PluralCase.Zero;
            } else if (n == ((double)(1))) {
                return PluralCase.One;
            } else if (n == ((double)(2))) {
                return PluralCase.Two;
            } else if (((n % 100) >= ((double)(3))) && ((n % 100) <= ((double)(10)))) {
                return PluralCase.Few;
            } else if (((n % 100) >= ((double)(11))) && ((n % 100) <= ((double)(99)))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Exact equality only: 0, 1, 2, 3 and 6 each have their own case, and every other value,
        /// including 4, 5 and 7, gives Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_38(double number) {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == ((double)(0))) {
                return PluralCase.Zero;
            } else if (n == ((double)(1))) {
                return PluralCase.One;
            } else if (n == ((double)(2))) {
                return PluralCase.Two;
            } else if (n == ((double)(3))) {
                return PluralCase.Few;
            } else if (n == ((double)(6))) {
                return PluralCase.Many;
            } else {
                return PluralCase.Other;
            }
        }
        /// <summary>
        /// Returns Other without reading the value; the ordinal dispatcher sends its first locale
        /// list here.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_39(double number)
{
{
return PluralCase.Other;
}
}
/// <summary>
/// n = 1 and n = 2 give One, and so does 101, since only the remainder mod 100 is excluded. A
/// fraction such as 1.5 leaves n % 10 = 1.5 and gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_40(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
// Both endings exclude 11 and 12, so 11 and 12 give Other, while 21 and
// 22 give One.
if ((((n % 10) == ((double)(1))) || ((n % 10) == ((double)(2)))) && ((n % 100) != ((double)(11))) && ((n % 100) != ((double)(12))))
{
return PluralCase.One;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Only n exactly equal to 1 gives One; every other value gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_41(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (n == ((double)(1)))
{
return PluralCase.One;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// The exact values 1 and 5 give One. 15 and 51 give Other, because n itself is compared, not its
/// last digit.
/// </summary>
static PluralCase GetOrdinalPluralCase_42(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(1))) || (n == ((double)(5))))
{
return PluralCase.One;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// A closed double range, so 1, 4 and also 2.5 give One; 0 and 5 give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_43(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n >= ((double)(1))) && (n <= ((double)(4))))
{
return PluralCase.One;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Only Few or Other can result. n = 2 and n = 3 give Few, n = 102 gives Few because its remainder
/// is 2, and n = 1 gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_44(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
// Both endings exclude 12 and 13, so 12 and 13 give Other while 22 and 23 give Few.
if ((((n % 10) == ((double)(2))) || ((n % 10) == ((double)(3)))) && ((n % 100) != ((double)(12))) && ((n % 100) != ((double)(13))))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Endings of 3 give Few unless n % 100 is 13: n = 3, 23 and 103 give Few, while 13 and 113 give
/// Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_45(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (((n % 10) == ((double)(3))) && ((n % 100) != ((double)(13))))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// A last digit of 6 or 9, or n exactly 10, gives Few. n = 20 gives Other, because the 10 test is
/// an exact match rather than a digit test.
/// </summary>
static PluralCase GetOrdinalPluralCase_46(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (((n % 10) == ((double)(6))) || ((n % 10) == ((double)(9))) || (n == ((double)(10))))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// A last digit of 6, 9 or 0 gives Many, with n = 0 shut out of the 0 arm: n = 10 and 20 give Many,
/// and n = 0 gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_47(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (((n % 10) == ((double)(6))) || ((n % 10) == ((double)(9))) || (((n % 10) == ((double)(0))) && (n != ((double)(0)))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Four exact values give Many: 8, 11, 80 and 800. n = 88 and 811 give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_48(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(11))) || (n == ((double)(8))) || (n == ((double)(80))) || (n == ((double)(800))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Adds ranges to the exact 8 and 11: 80 to 89 and 800 to 899 give Many, so n = 85 gives Many and n
/// = 90 gives Other. The ranges are on the double n, so 80.5 also gives Many.
/// </summary>
static PluralCase GetOrdinalPluralCase_49(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(11))) || (n == ((double)(8))) || ((n >= ((double)(80))) && (n <= ((double)(89)))) || ((n >= ((double)(800))) && (n <= ((double)(899)))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Reads only i. i = 1 gives One. i = 0, i % 100 in [2, 20], or endings 40, 60 and 80 give Many. i
/// = 101 has a remainder of 1 but fails the One test, which compares i itself, so it gives Other,
/// as does i = 21.
/// </summary>
static PluralCase GetOrdinalPluralCase_50(double number)
{
int i = NumberHelpers.IntegerValue(number);
if (i == ((int)(1)))
{
return PluralCase.One;
}
else if ((i == ((int)(0))) || (((i % 100) >= ((int)(2))) && ((i % 100) <= ((int)(20)))) || ((i % 100) == ((int)(40))) || ((i % 100) == ((int)(60))) || ((i % 100) == ((int)(80))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// n = 1 gives One before the digit test runs. Endings of 4 give Many unless n % 100 is 14, so 4
/// and 24 give Many, while 14 and 21 give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_51(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (n == ((double)(1)))
{
return PluralCase.One;
}
else if (((n % 10) == ((double)(4))) && ((n % 100) != ((double)(14))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// One takes n in [1, 4], or n % 100 in 1–4, 21–24, 41–44, 61–64 or 81–84. Many takes n = 5 or n %
/// 100 = 5. n = 123 gives One, n = 105 gives Many and n = 111 gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_52(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (((n >= ((double)(1))) && (n <= ((double)(4)))) || (((n % 100) >= ((double)(1))) && ((n % 100) <= ((double)(4)))) || (((n % 100) >= ((double)(21))) && ((n % 100) <= ((double)(24)))) || (((n % 100) >= ((double)(41))) && ((n % 100) <= ((double)(44)))) || (((n % 100) >= ((double)(61))) && ((n % 100) <= ((double)(64)))) || (((n % 100) >= ((double)(81))) && ((n % 100) <= ((double)(84)))))
{
return PluralCase.One;
}
else if ((n == ((double)(5))) || ((n % 100) == ((double)(5))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Last digits 1, 2 and 3 map to One, Two and Few, each skipped when n % 100 is the matching teen
/// (11, 12, 13). n = 21 gives One, n = 23 gives Few, and n = 112 and n = 4 give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_53(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (((n % 10) == ((double)(1))) && ((n % 100) != ((double)(11))))
{
return PluralCase.One;
}
else if (((n % 10) == ((double)(2))) && ((n % 100) != ((double)(12))))
{
return PluralCase.Two;
}
else if (((n % 10) == ((double)(3))) && ((n % 100) != ((double)(13))))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Exact values: 1 gives One, 2 and 3 give Two, and 4 gives Few; every other value, including 11
/// and 21, gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_54(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (n == ((double)(1)))
{
return PluralCase.One;
}
else if ((n == ((double)(2))) || (n == ((double)(3))))
{
return PluralCase.Two;
}
else if (n == ((double)(4)))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Exact values only: 1 and 11 give One, 2 and 12 give Two, and 3 and 13 give Few. n = 21 gives
/// Other, because no digit test is used.
/// </summary>
static PluralCase GetOrdinalPluralCase_55(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(1))) || (n == ((double)(11))))
{
return PluralCase.One;
}
else if ((n == ((double)(2))) || (n == ((double)(12))))
{
return PluralCase.Two;
}
else if ((n == ((double)(3))) || (n == ((double)(13))))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Exact values: 1 and 3 give One, 2 gives Two, and 4 gives Few. n = 3 gives One rather than Few,
/// because the first test already includes it.
/// </summary>
static PluralCase GetOrdinalPluralCase_56(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(1))) || (n == ((double)(3))))
{
return PluralCase.One;
}
else if (n == ((double)(2)))
{
return PluralCase.Two;
}
else if (n == ((double)(4)))
{
return PluralCase.Few;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Works on the int i. Endings 1 and 2 give One and Two except for 11 and 12, and endings 7 and 8
/// give Many except for 17 and 18. i = 21 gives One, i = 27 gives Many, and i = 117 and i = 3 give
/// Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_57(double number)
{
int i = NumberHelpers.IntegerValue(number);
if (((i % 10) == ((int)(1))) && ((i % 100) != ((int)(11))))
{
return PluralCase.One;
}
else if (((i % 10) == ((int)(2))) && ((i % 100) != ((int)(12))))
{
return PluralCase.Two;
}
else if ((((i % 10) == ((int)(7))) || ((i % 10) == ((int)(8)))) && ((i % 100) != ((int)(17))) && ((i % 100) != ((int)(18))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Branches on endings of i, checked in the order One, Few, Many. i = 120 gives One through its
/// remainder of 20. i = 1500 ends in 0 and 00, so it misses One, but i % 1000 = 500 gives Few. i =
/// 0 gives Many, while i = 10 and i = 30 match nothing and give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_58(double number)
{
int i = NumberHelpers.IntegerValue(number);
if (((i % 10) == ((int)(1))) || ((i % 10) == ((int)(2))) || ((i % 10) == ((int)(5))) || ((i % 10) == ((int)(7))) || ((i % 10) == ((int)(8))) || ((i % 100) == ((int)(20))) || ((i % 100) == ((int)(50))) || ((i % 100) == ((int)(70))) || ((i % 100) == ((int)(80))))
{
return PluralCase.One;
}
else if (((i % 10) == ((int)(3))) || ((i % 10) == ((int)(4))) || ((i % 1000) == ((int)(100))) || ((i % 1000) == ((int)(200))) || ((i % 1000) == ((int)(300))) || ((i % 1000) == ((int)(400))) || ((i % 1000) == ((int)(500))) || ((i % 1000) == ((int)(600))) || ((i % 1000) == ((int)(700))) || ((i % 1000) == ((int)(800))) || ((i % 1000) == ((int)(900))))
{
return PluralCase.Few;
}
else if ((i == ((int)(0))) || ((i % 10) == ((int)(6))) || ((i % 100) == ((int)(40))) || ((i % 100) == ((int)(60))) || ((i % 100) == ((int)(90))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Exact values: 1 gives One, 2 and 3 give Two, 4 gives Few and 6 gives Many; 5 and every value
/// above 6 give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_59(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if (n == ((double)(1)))
{
return PluralCase.One;
}
else if ((n == ((double)(2))) || (n == ((double)(3))))
{
return PluralCase.Two;
}
else if (n == ((double)(4)))
{
return PluralCase.Few;
}
else if (n == ((double)(6)))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Matches rule 59 for 2, 3, 4 and 6, but One also takes 5, 7, 8, 9 and 10 as exact values; 11
/// gives Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_60(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(1))) || (n == ((double)(5))) || (n == ((double)(7))) || (n == ((double)(8))) || (n == ((double)(9))) || (n == ((double)(10))))
{
return PluralCase.One;
}
else if ((n == ((double)(2))) || (n == ((double)(3))))
{
return PluralCase.Two;
}
else if (n == ((double)(4)))
{
return PluralCase.Few;
}
else if (n == ((double)(6)))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Like rule 60, except that One's last test is the double range [7, 9], so 10 gives Other here and
/// 7.5 gives One.
/// </summary>
static PluralCase GetOrdinalPluralCase_61(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(1))) || (n == ((double)(5))) || ((n >= ((double)(7))) && (n <= ((double)(9)))))
{
return PluralCase.One;
}
else if ((n == ((double)(2))) || (n == ((double)(3))))
{
return PluralCase.Two;
}
else if (n == ((double)(4)))
{
return PluralCase.Few;
}
else if (n == ((double)(6)))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Zero takes 0 and 7 to 9 as exact values. 1 gives One, 2 gives Two, 3 and 4 give Few, and 5 and 6
/// give Many; 10 and above give Other.
/// </summary>
static PluralCase GetOrdinalPluralCase_62(double number)
{
double n = NumberHelpers.AbsoluteValue(number);
if ((n == ((double)(0))) || (n == ((double)(7))) || (n == ((double)(8))) || (n == ((double)(9))))
{
return PluralCase.Zero;
}
else if (n == ((double)(1)))
{
return PluralCase.One;
}
else if (n == ((double)(2)))
{
return PluralCase.Two;
}
else if ((n == ((double)(3))) || (n == ((double)(4))))
{
return PluralCase.Few;
}
else if ((n == ((double)(5))) || (n == ((double)(6))))
{
return PluralCase.Many;
}
else
{
return PluralCase.Other;
}
}
/// <summary>
/// Compares localeCode with the string == operator, which is ordinal and case-sensitive, so EN or
/// en-US match nothing and fall to Other. A null code compares unequal to every literal and also
/// gets Other without throwing. Branches are tried top to bottom, and the first list that holds the
/// code picks the rule; value is passed through unchanged.
/// </summary>
public static PluralCase GetCardinalPluralCase(string localeCode, double value)
{
// Codes in this list get Other from rule 0, the same result the final else gives an unmatched
// code.
if (localeCode == ((string)("bm"))
                || localeCode == ((string)("bo"))
                || localeCode == ((string)("dz"))
                || localeCode == ((string)("hnj"))
                || localeCode == ((string)("id"))
                || localeCode == ((string)("ig"))
                || localeCode == ((string)("ii"))
                || localeCode == ((string)("in"))
                || localeCode == ((string)("ja"))
                || localeCode == ((string)("jbo"))
                || localeCode == ((string)("jv"))
                || localeCode == ((string)("jw"))
                || localeCode == ((string)("kde"))
                || localeCode == ((string)("kea"))
                || localeCode == ((string)("km"))
                || localeCode == ((string)("ko"))
                || localeCode == ((string)("lkt"))
                || localeCode == ((string)("lo"))
                || localeCode == ((string)("ms"))
                || localeCode == ((string)("my"))
                || localeCode == ((string)("nqo"))
                || localeCode == ((string)("osa"))
                || localeCode == ((string)("root"))
                || localeCode == ((string)("sah"))
                || localeCode == ((string)("ses"))
                || localeCode == ((string)("sg"))
                || localeCode == ((string)("su"))
                || localeCode == ((string)("th"))
                || localeCode == ((string)("to"))
                || localeCode == ((string)("tpi"))
                || localeCode == ((string)("vi"))
                || localeCode == ((string)("wo"))
                || localeCode == ((string)("yo"))
                || localeCode == ((string)("yue"))
                || localeCode == ((string)("zh")))
{
return GetCardinalPluralCase_0(value);
}
else if (localeCode == ((string)("am"))
 || localeCode == ((string)("as"))
 || localeCode == ((string)("bn"))
 || localeCode == ((string)("doi"))
 || localeCode == ((string)("fa"))
 || localeCode == ((string)("gu"))
 || localeCode == ((string)("hi"))
 || localeCode == ((string)("kn"))
 || localeCode == ((string)("pcm"))
 || localeCode == ((string)("zu")))
{
return GetCardinalPluralCase_1(value);
}
else if (localeCode == ((string)("ff"))
 || localeCode == ((string)("hy"))
 || localeCode == ((string)("kab")))
{
return GetCardinalPluralCase_2(value);
}
else if (localeCode == ((string)("ast"))
 || localeCode == ((string)("de"))
 || localeCode == ((string)("en"))
 || localeCode == ((string)("et"))
 || localeCode == ((string)("fi"))
 || localeCode == ((string)("fy"))
 || localeCode == ((string)("gl"))
 || localeCode == ((string)("ia"))
 || localeCode == ((string)("io"))
 || localeCode == ((string)("ji"))
 || localeCode == ((string)("lij"))
 || localeCode == ((string)("nl"))
 || localeCode == ((string)("sc"))
 || localeCode == ((string)("scn"))
 || localeCode == ((string)("sv"))
 || localeCode == ((string)("sw"))
 || localeCode == ((string)("ur"))
 || localeCode == ((string)("yi")))
{
// For en and the other codes here, only an input with i = 1 and v = 0 gives One.
return GetCardinalPluralCase_3(value);
}
else if (localeCode == ((string)("si")))
{
return GetCardinalPluralCase_4(value);
}
else if (localeCode == ((string)("ak"))
 || localeCode == ((string)("bho"))
 || localeCode == ((string)("guw"))
 || localeCode == ((string)("ln"))
 || localeCode == ((string)("mg"))
 || localeCode == ((string)("nso"))
 || localeCode == ((string)("pa"))
 || localeCode == ((string)("ti"))
 || localeCode == ((string)("wa")))
{
return GetCardinalPluralCase_5(value);
}
else if (localeCode == ((string)("tzm")))
{
return GetCardinalPluralCase_6(value);
}
else if (localeCode == ((string)("af"))
 || localeCode == ((string)("an"))
 || localeCode == ((string)("asa"))
 || localeCode == ((string)("az"))
 || localeCode == ((string)("bal"))
 || localeCode == ((string)("bem"))
 || localeCode == ((string)("bez"))
 || localeCode == ((string)("bg"))
 || localeCode == ((string)("brx"))
 || localeCode == ((string)("ce"))
 || localeCode == ((string)("cgg"))
 || localeCode == ((string)("chr"))
 || localeCode == ((string)("ckb"))
 || localeCode == ((string)("dv"))
 || localeCode == ((string)("ee"))
 || localeCode == ((string)("el"))
 || localeCode == ((string)("eo"))
 || localeCode == ((string)("eu"))
 || localeCode == ((string)("fo"))
 || localeCode == ((string)("fur"))
 || localeCode == ((string)("gsw"))
 || localeCode == ((string)("ha"))
 || localeCode == ((string)("haw"))
 || localeCode == ((string)("hu"))
 || localeCode == ((string)("jgo"))
 || localeCode == ((string)("jmc"))
 || localeCode == ((string)("ka"))
 || localeCode == ((string)("kaj"))
 || localeCode == ((string)("kcg"))
 || localeCode == ((string)("kk"))
 || localeCode == ((string)("kkj"))
 || localeCode == ((string)("kl"))
 || localeCode == ((string)("ks"))
 || localeCode == ((string)("ksb"))
 || localeCode == ((string)("ku"))
 || localeCode == ((string)("ky"))
 || localeCode == ((string)("lb"))
 || localeCode == ((string)("lg"))
 || localeCode == ((string)("mas"))
 || localeCode == ((string)("mgo"))
 || localeCode == ((string)("ml"))
 || localeCode == ((string)("mn"))
 || localeCode == ((string)("mr"))
 || localeCode == ((string)("nah"))
 || localeCode == ((string)("nb"))
 || localeCode == ((string)("nd"))
 || localeCode == ((string)("ne"))
 || localeCode == ((string)("nn"))
 || localeCode == ((string)("nnh"))
 || localeCode == ((string)("no"))
 || localeCode == ((string)("nr"))
 || localeCode == ((string)("ny"))
 || localeCode == ((string)("nyn"))
 || localeCode == ((string)("om"))
 || localeCode == ((string)("or"))
 || localeCode == ((string)("os"))
 || localeCode == ((string)("pap"))
 || localeCode == ((string)("ps"))
 || localeCode == ((string)("rm"))
 || localeCode == ((string)("rof"))
 || localeCode == ((string)("rwk"))
 || localeCode == ((string)("saq"))
 || localeCode == ((string)("sd"))
 || localeCode == ((string)("sdh"))
 || localeCode == ((string)("seh"))
 || localeCode == ((string)("sn"))
 || localeCode == ((string)("so"))
 || localeCode == ((string)("sq"))
 || localeCode == ((string)("ss"))
 || localeCode == ((string)("ssy"))
 || localeCode == ((string)("st"))
 || localeCode == ((string)("syr"))
 || localeCode == ((string)("ta"))
 || localeCode == ((string)("te"))
 || localeCode == ((string)("teo"))
 || localeCode == ((string)("tig"))
 || localeCode == ((string)("tk"))
 || localeCode == ((string)("tn"))
 || localeCode == ((string)("tr"))
 || localeCode == ((string)("ts"))
 || localeCode == ((string)("ug"))
 || localeCode == ((string)("uz"))
 || localeCode == ((string)("ve"))
 || localeCode == ((string)("vo"))
 || localeCode == ((string)("vun"))
 || localeCode == ((string)("wae"))
 || localeCode == ((string)("xh"))
 || localeCode == ((string)("xog")))
{
return GetCardinalPluralCase_7(value);
}
else if (localeCode == ((string)("da")))
{
return GetCardinalPluralCase_8(value);
}
else if (localeCode == ((string)("is")))
{
return GetCardinalPluralCase_9(value);
}
else if (localeCode == ((string)("mk")))
{
return GetCardinalPluralCase_10(value);
}
else if (localeCode == ((string)("ceb"))
 || localeCode == ((string)("fil"))
 || localeCode == ((string)("tl")))
{
return GetCardinalPluralCase_11(value);
}
else if (localeCode == ((string)("lv"))
 || localeCode == ((string)("prg")))
{
return GetCardinalPluralCase_12(value);
}
else if (localeCode == ((string)("lag")))
{
return GetCardinalPluralCase_13(value);
}
else if (localeCode == ((string)("ksh")))
{
return GetCardinalPluralCase_14(value);
}
else if (localeCode == ((string)("he"))
 || localeCode == ((string)("iw")))
{
return GetCardinalPluralCase_15(value);
}
else if (localeCode == ((string)("iu"))
 || localeCode == ((string)("naq"))
 || localeCode == ((string)("sat"))
 || localeCode == ((string)("se"))
 || localeCode == ((string)("sma"))
 || localeCode == ((string)("smi"))
 || localeCode == ((string)("smj"))
 || localeCode == ((string)("smn"))
 || localeCode == ((string)("sms")))
{
return GetCardinalPluralCase_16(value);
}
else if (localeCode == ((string)("shi")))
{
return GetCardinalPluralCase_17(value);
}
else if (localeCode == ((string)("mo"))
 || localeCode == ((string)("ro")))
{
return GetCardinalPluralCase_18(value);
}
else if (localeCode == ((string)("bs"))
 || localeCode == ((string)("hr"))
 || localeCode == ((string)("sh"))
 || localeCode == ((string)("sr")))
{
return GetCardinalPluralCase_19(value);
}
else if (localeCode == ((string)("fr")))
{
return GetCardinalPluralCase_20(value);
}
else if (localeCode == ((string)("pt")))
{
return GetCardinalPluralCase_21(value);
}
else if (localeCode == ((string)("ca"))
 || localeCode == ((string)("it"))
 || localeCode == ((string)("pt_PT"))
 || localeCode == ((string)("vec")))
{
// The code must be exactly pt_PT, with an underscore; pt-PT matches nothing and gets Other, while
// plain pt takes rule 21 in the branch above.
return GetCardinalPluralCase_22(value);
}
else if (localeCode == ((string)("es")))
{
return GetCardinalPluralCase_23(value);
}
else if (localeCode == ((string)("gd")))
{
return GetCardinalPluralCase_24(value);
}
else if (localeCode == ((string)("sl")))
{
return GetCardinalPluralCase_25(value);
}
else if (localeCode == ((string)("dsb"))
 || localeCode == ((string)("hsb")))
{
return GetCardinalPluralCase_26(value);
}
else if (localeCode == ((string)("cs"))
 || localeCode == ((string)("sk")))
{
return GetCardinalPluralCase_27(value);
}
else if (localeCode == ((string)("pl")))
{
return GetCardinalPluralCase_28(value);
}
else if (localeCode == ((string)("be")))
{
return GetCardinalPluralCase_29(value);
}
else if (localeCode == ((string)("lt")))
{
return GetCardinalPluralCase_30(value);
}
else if (localeCode == ((string)("ru"))
 || localeCode == ((string)("uk")))
{
return GetCardinalPluralCase_31(value);
}
else if (localeCode == ((string)("br")))
{
return GetCardinalPluralCase_32(value);
}
else if (localeCode == ((string)("mt")))
{
return GetCardinalPluralCase_33(value);
}
else if (localeCode == ((string)("ga")))
{
return GetCardinalPluralCase_34(value);
}
else if (localeCode == ((string)("gv")))
{
return GetCardinalPluralCase_35(value);
}
else if (localeCode == ((string)("kw")))
{
return GetCardinalPluralCase_36(value);
}
else if (localeCode == ((string)("ar"))
 || localeCode == ((string)("ars")))
{
return GetCardinalPluralCase_37(value);
}
else if (localeCode == ((string)("cy")))
{
return GetCardinalPluralCase_38(value);
}
else
{
// Unknown, null or differently cased codes land here. No base-language fallback is tried, so en_US
// gives Other rather than the result of the en rule.
return PluralCase.Other;
}
}
/// <summary>
/// Uses the same dispatch scheme as the cardinal method but with separate code lists, so one code
/// can map to different rules for the two kinds. en goes to rule 3 for cardinals and to rule 53 for
/// ordinals.
/// </summary>
public static PluralCase GetOrdinalPluralCase(string localeCode, double value)
{
// Codes listed here get Other from rule 39 for every value, the same result the final else returns
// for an unmatched code.
if (localeCode == ((string)("af"))
 || localeCode == ((string)("am"))
 || localeCode == ((string)("an"))
 || localeCode == ((string)("ar"))
 || localeCode == ((string)("ast"))
 || localeCode == ((string)("bg"))
 || localeCode == ((string)("bs"))
 || localeCode == ((string)("ce"))
 || localeCode == ((string)("cs"))
 || localeCode == ((string)("da"))
 || localeCode == ((string)("de"))
 || localeCode == ((string)("dsb"))
 || localeCode == ((string)("el"))
 || localeCode == ((string)("es"))
 || localeCode == ((string)("et"))
 || localeCode == ((string)("eu"))
 || localeCode == ((string)("fa"))
 || localeCode == ((string)("fi"))
 || localeCode == ((string)("fy"))
 || localeCode == ((string)("gl"))
 || localeCode == ((string)("gsw"))
 || localeCode == ((string)("he"))
 || localeCode == ((string)("hr"))
 || localeCode == ((string)("hsb"))
 || localeCode == ((string)("ia"))
 || localeCode == ((string)("id"))
 || localeCode == ((string)("in"))
 || localeCode == ((string)("is"))
 || localeCode == ((string)("iw"))
 || localeCode == ((string)("ja"))
 || localeCode == ((string)("km"))
 || localeCode == ((string)("kn"))
 || localeCode == ((string)("ko"))
 || localeCode == ((string)("ky"))
 || localeCode == ((string)("lt"))
 || localeCode == ((string)("lv"))
 || localeCode == ((string)("ml"))
 || localeCode == ((string)("mn"))
 || localeCode == ((string)("my"))
 || localeCode == ((string)("nb"))
 || localeCode == ((string)("nl"))
 || localeCode == ((string)("no"))
 || localeCode == ((string)("pa"))
 || localeCode == ((string)("pl"))
 || localeCode == ((string)("prg"))
 || localeCode == ((string)("ps"))
 || localeCode == ((string)("pt"))
 || localeCode == ((string)("root"))
 || localeCode == ((string)("ru"))
 || localeCode == ((string)("sd"))
 || localeCode == ((string)("sh"))
 || localeCode == ((string)("si"))
 || localeCode == ((string)("sk"))
 || localeCode == ((string)("sl"))
 || localeCode == ((string)("sr"))
 || localeCode == ((string)("sw"))
 || localeCode == ((string)("ta"))
 || localeCode == ((string)("te"))
 || localeCode == ((string)("th"))
 || localeCode == ((string)("tpi"))
 || localeCode == ((string)("tr"))
 || localeCode == ((string)("ur"))
 || localeCode == ((string)("uz"))
 || localeCode == ((string)("yue"))
 || localeCode == ((string)("zh"))
 || localeCode == ((string)("zu")))
{
return GetOrdinalPluralCase_39(value);
}
else if (localeCode == ((string)("sv")))
{
return GetOrdinalPluralCase_40(value);
}
else if (localeCode == ((string)("bal"))
 || localeCode == ((string)("fil"))
 || localeCode == ((string)("fr"))
 || localeCode == ((string)("ga"))
 || localeCode == ((string)("hy"))
 || localeCode == ((string)("lo"))
 || localeCode == ((string)("mo"))
 || localeCode == ((string)("ms"))
 || localeCode == ((string)("ro"))
 || localeCode == ((string)("tl"))
 || localeCode == ((string)("vi")))
{
return GetOrdinalPluralCase_41(value);
}
else if (localeCode == ((string)("hu")))
{
return GetOrdinalPluralCase_42(value);
}
else if (localeCode == ((string)("ne")))
{
return GetOrdinalPluralCase_43(value);
}
else if (localeCode == ((string)("be")))
{
return GetOrdinalPluralCase_44(value);
}
else if (localeCode == ((string)("uk")))
{
return GetOrdinalPluralCase_45(value);
}
else if (localeCode == ((string)("tk")))
{
return GetOrdinalPluralCase_46(value);
}
else if (localeCode == ((string)("kk")))
{
return GetOrdinalPluralCase_47(value);
}
else if (localeCode == ((string)("it"))
 || localeCode == ((string)("sc"))
 || localeCode == ((string)("scn"))
 || localeCode == ((string)("vec")))
{
return GetOrdinalPluralCase_48(value);
}
else if (localeCode == ((string)("lij")))
{
return GetOrdinalPluralCase_49(value);
}
else if (localeCode == ((string)("ka")))
{
return GetOrdinalPluralCase_50(value);
}
else if (localeCode == ((string)("sq")))
{
return GetOrdinalPluralCase_51(value);
}
else if (localeCode == ((string)("kw")))
{
return GetOrdinalPluralCase_52(value);
}
else if (localeCode == ((string)("en")))
{
return GetOrdinalPluralCase_53(value);
}
else if (localeCode == ((string)("mr")))
{
return GetOrdinalPluralCase_54(value);
}
else if (localeCode == ((string)("gd")))
{
return GetOrdinalPluralCase_55(value);
}
else if (localeCode == ((string)("ca")))
{
return GetOrdinalPluralCase_56(value);
}
else if (localeCode == ((string)("mk")))
{
return GetOrdinalPluralCase_57(value);
}
else if (localeCode == ((string)("az")))
{
return GetOrdinalPluralCase_58(value);
}
else if (localeCode == ((string)("gu"))
 || localeCode == ((string)("hi")))
{
return GetOrdinalPluralCase_59(value);
}
else if (localeCode == ((string)("as"))
 || localeCode == ((string)("bn")))
{
return GetOrdinalPluralCase_60(value);
}
else if (localeCode == ((string)("or")))
{
return GetOrdinalPluralCase_61(value);
}
else if (localeCode == ((string)("cy")))
{
return GetOrdinalPluralCase_62(value);
}
else
{
// Unmatched codes, including null and region-suffixed forms such as en_US, return Other.
return PluralCase.Other;
}
}
}
 /* class NumberPlurals */ 
} /* namespace CLDRPlurals */
