/*
 * Shows a questionnaire as list rows built from two parallel string lists, question texts and
 * serial numbers, matched by index. On each call the indexer pairs the two entries at a position
 * into a new CovidQuestionnaire. Count follows the text list, so the number list must be at least
 * as long. Both lists and the screen height are static, so the most recent constructor sets them
 * for every instance.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Adapters
{
    public class QuestionnaireAdapter : BaseAdapter<CovidQuestionnaire>
    {
        public Context _context;
        public static List<string> _QuestionTextList { get; set; }
        public static int _ScreenHeight { get; set; }
        public static List<string> _QuestionNumberList { get; set; }
        public QuestionnaireAdapter(Context context, List<string> QuestionTextList, List<string> QuestionNumberList, int screenHeight)
        {
            _context = context;
            _QuestionTextList = QuestionTextList;
            _QuestionNumberList = QuestionNumberList;
            _ScreenHeight = screenHeight;
        }

        public List<string> GetList()
        {
            return _QuestionTextList;
        }
        public List<string> GetList2()
        {
            return _QuestionNumberList;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override CovidQuestionnaire this[int position]
        {
            get
            {
                return new CovidQuestionnaire { QuestionText = _QuestionTextList[position], SerialNo = _QuestionNumberList[position] };
            }
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CovidContenttLayout, null);

            TextView questionText = view.FindViewById<TextView>(Resource.Id.txt_Questiontext);
            LinearLayout questionNumberLL = view.FindViewById<LinearLayout>(Resource.Id.ContentLL);            
            TextView questionNumber = view.FindViewById<TextView>(Resource.Id.txt_Questionnumber);

            // Text size is a fraction of the screen height passed in, truncated to a whole number:
            // 0.0205128*780 = 15.99 gives 15.
            questionText.TextSize = (int)(0.0205128 * _ScreenHeight);
            questionNumber.TextSize = (int)(0.0205128 * _ScreenHeight);


            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Roman, questionText);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, questionNumber);
            questionText.Text = this[position].QuestionText;
            questionNumber.Text = this[position].SerialNo;

            // A first row whose serial number is "0" is treated as an introduction: its number
            // block is hidden and its text uses the Medium weight.
            if (position == 0 && this[position].SerialNo == "0")
            {
                questionNumberLL.Visibility = ViewStates.Gone;
                // Of the two SetLineSpacing calls in this branch, the later one wins, leaving -4
                // dp of extra spacing with a multiplier of 1.
                questionText.SetLineSpacing(0.0f, 1.1f);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, questionText);
                questionText.SetLineSpacing(TypedValue.ApplyDimension(ComplexUnitType.Dip, -4, Resources.System.DisplayMetrics), 1f);
                return view;
            }
            else
            {
                // Numbered questions get 4 dp of extra line spacing, converted to pixels for the
                // current display.
                questionText.SetLineSpacing(TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.System.DisplayMetrics), 1f);
                return view;
            }    
        }       

        public override int Count
        {
            get { return _QuestionTextList.Count; }
        }
    }
}
