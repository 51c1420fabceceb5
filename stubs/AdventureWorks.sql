-- Stand-in for the AdventureWorks database, served by stubs/sqlserver.py: a few of its rows.
attach ':memory:' as person;
create table person.ContactType (ContactTypeID int, Name text, ModifiedDate text);
insert into person.ContactType values
(1, 'Accounting Manager', '2008-04-30 00:00:00'),
(2, 'Assistant Sales Agent', '2008-04-30 00:00:00'),
(3, 'Assistant Sales Representative', '2008-04-30 00:00:00');
create table person.AddressType (AddressTypeID int, Name text, rowguid text, ModifiedDate text);
insert into person.AddressType values
(1, 'Billing', 'B84F78B1-4EFE-4A0E-8CB7-70E9F112F886', '2008-04-30 00:00:00'),
(2, 'Home', '41BC2FF6-F0FC-475F-8EB9-CEC0805AA0F2', '2008-04-30 00:00:00');
