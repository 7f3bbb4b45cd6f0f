/*
 * Holds six independent print flags, each false until set directly or switched on together by
 * EnableAll.
 */
using CEM;

namespace meldaRel
{
    public class PrintSettings
    {
        public bool printParent = false;
        public bool printFormsSignatures = false;
        public bool printPDFSignatures = false;
        public bool printExamDrawings = false;
        public bool printBurnAnnotations = false;
        public bool printStandardSignatures = false;



        /// <summary>
        /// Sets all six flags to true; there is no matching call that turns them back off.
        /// </summary>
        public void EnableAll()
        {
            this.printParent = true;
            this.printFormsSignatures = true;
            this.printPDFSignatures = true;
            this.printExamDrawings = true;
            this.printBurnAnnotations = true;
            this.printStandardSignatures = true;
        }
    }
}
