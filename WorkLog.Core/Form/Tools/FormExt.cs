/*
 * Helpers that find elements in a form's element list by Type and insert new issue elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkLog.Core.Form.Models;

namespace WorkLog.Core.Form.Tools
{
    public class FormExt
    {
        /// <summary>
        /// Returns the Value of the first child of the first picture element, or null when there is
        /// no picture element or it has no children.
        /// </summary>
        public static string GetProjectImage(FormModel formModel)
        {
            var imageElement = formModel.Elements.FirstOrDefault(el => el.Type == "picture");
            if (imageElement == null)
            {
                return null;
            }
            else
            {
                return imageElement.Elements.Select(i => i.Value).FirstOrDefault();
            }
        }

        /// <summary>
        /// A new issue goes before the first existing issue, or otherwise just after the first
        /// header whose Text contains Issue. With no such header, IndexOf gives -1, so the index is
        /// 0 and the issue lands at the top.
        /// </summary>
        public static int GetIssueInsertIndex(List<ElementModel> list)
        {
            var issue = list.FirstOrDefault(el => el.Type == "header" && el.Text.Contains("Issue"));
            var issueIndex = list.IndexOf(issue) + 1;
            var existingIssue = list.FirstOrDefault(el => el.Type == "issue");
            if (existingIssue == null)
            {
                return issueIndex;
            }
            else
            {
                return list.IndexOf(existingIssue);
            }
        }

        public static void AddIssue(FormModel formModel, ElementModel element)
        {
            var insertIndex = FormExt.GetIssueInsertIndex(formModel.Elements);
            formModel.Elements.Insert(insertIndex, element);
        }

        public static List<ElementModel> GetIssues(FormModel formModel)
        {
            return formModel.Elements.Where(el => el.Type == "issue").ToList();
        }

        /// <summary>
        /// Returns the day rows in list order; for a form from GetDefault, that is Sunday through
        /// the following Sunday.
        /// </summary>
        public static List<ElementModel> GetDays(FormModel formModel)
        {
            return formModel.Elements.Where(el => el.Type == "day").ToList();
        }
    }
}
