/*
 * Runs two queries over one SQL Server connection and prints their rows in pairs, each row of the
 * first result followed by the matching row of the second. Both readers stay open on the shared
 * connection while the loop reads.
 */
using System;
using System.Data.SqlClient;


namespace MARS
{
    class ContactTypeReport
    {
        private static string GetConnectionString()
        {
            // MultipleActiveResultSets=True is what lets the second reader open on this connection
            // while the first is still open.
            return "Data Source=(local);Integrated Security=SSPI;"
                + "Initial Catalog=AdventureWorks;MultipleActiveResultSets=True";
        }

        [STAThread]
        static void Main(string[] args)
        {
            using (SqlConnection conn =
              new SqlConnection(GetConnectionString()))
            using (SqlCommand cmd1 =
              new SqlCommand
              ("select * from person.ContactType", conn))
            using (SqlCommand cmd2 =
              new SqlCommand
              ("select * from person.AddressType", conn))
            {
                conn.Open();
                SqlDataReader r1 = cmd1.ExecuteReader();
                SqlDataReader r2 = cmd2.ExecuteReader();

                try
                {
                    // Stops when either result runs out, and && skips r2.Read once r1 is done, so
                    // 20 and 6 rows give 6 pairs.
                    while (r1.Read() && r2.Read())
                    {
                        object[] rowData = new object[r1.FieldCount];
                        r1.GetValues(rowData);
                        foreach (object o in rowData)
                        {
                            Console.WriteLine(o);
                        }
                        for (int i = 0; i < r2.FieldCount; i++)
                        {
                            Console.WriteLine(r2[i]);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    Console.WriteLine(e.StackTrace);
                }
            }
        }
    }
}
